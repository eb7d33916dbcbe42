/*
 * Shows the progress of one storage operation (backup, restore, reseed, configuration, clone,
 * clone deletion or clone split), chosen by the number given to SetType. SetType and the
 * Set...Structure methods fill the fields that Load reads, so they must run before the form loads.
 * On Load the dialog writes a parameter summary into the report box, works out a progress length
 * in m_lProgRange and fills the task list. The Start button then creates an SMSQLAsyncAgent that
 * runs the job. The agent reports back through OnText, OnTasksStep, SetProgress and
 * OnOperationEnd. These move onto the UI thread and update the progress bar and the task rows,
 * where each row keeps its task id in Tag and uses its image index as its state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using System.Threading;
using SmSqlDataSetDatabases = GaldaLor.SnapManager.SMSQLServices.SmSqlDataSetDatabase;
using System.Management.Automation;
using SMHelper;
using SMScheduler;
using System.Management;
using System.Management.Automation.Runspaces;
using System.ServiceModel;
using SMUIBaseLib;
namespace SMSQLUISnapIn
{
    /// <summary>
    /// The fields are public and are written either directly or through the setter methods. Load
    /// and the Display... methods read them to build the summary and task list. The progress
    /// callbacks later share m_nType, the task lists and the step and index counters, and they only
    /// touch them on the UI thread.
    /// </summary>
    public class SMSQLStatusDlg : Form
    {
        /// <summary>
        /// Limit used by DisplayConfiguredDatabases. A file row is printed while its running count
        /// is below this value, or once it is within this many rows of the last file. Any rows in
        /// between are replaced by a single "too numerous" notice.
        /// </summary>
        private const int MAXDBSTOSHOW = 100;
        /// <summary>
        /// Read together with bOpInvoked when the dialog closes. buttonStart_Click closes m_Launch
        /// early only while this is false, and the Close path closes it only while this is true and
        /// an operation has been started.
        /// </summary>
        public bool bIsInit = false;
        /// <summary>
        /// Set to true by OperationStart. When the user closes the dialog, the launching form is
        /// closed with it only if an operation was actually started here.
        /// </summary>
        public bool bOpInvoked = false;
        /// <summary>
        /// Operation number stored by SetType and compared against SMSQLOperation values cast to
        /// uint. It decides which summary, task list, start call, progress range and node refreshes
        /// are used.
        /// </summary>
        private uint m_nType;
        /// <summary>
        /// The operation numbers SetType takes for a restore and a reseed.
        /// </summary>
        public enum SQLSTATUS_DLG_TYPE : uint
        {
            SMSQLSTATUS_RESTORE = (uint)SMSQLOperation.SMOP_RESTORE,
            SMSQLSTATUS_RESTORE_RESEED = (uint)SMSQLOperation.SMOP_RESEED
        }
        /// <summary>
        /// Form that opened this dialog. Depending on bIsInit and bOpInvoked, it is closed either
        /// when Start is pressed or when this dialog is closed, and the reference is then cleared.
        /// </summary>
        public Form m_Launch = null;
        public SmSqlConfigIn m_pCfgIn;
        public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs;
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs;
        /// <summary>
        /// Selected tree nodes. Each node's Tag is an SMNode whose m_Data dictionary holds a "DATA"
        /// entry (the database) and an "ITEMDATA" entry (server, database and file group indexes).
        /// The parent node's "DATA" entry holds the instance with its server name.
        /// </summary>
        public List<TreeNode> m_lstDBNodes;
        /// <summary>
        /// Map of new database names for a clone. It is stored by SetCloneStructure and passed by
        /// reference to StartClone and StartCloneReplica.
        /// </summary>
        public Hashtable m_htNewDBs;
        /// <summary>
        /// Command-line text for the operation. Load copies it into m_pBkInfo for a backup, and
        /// DisplayBackupParameter prints it at the top of the summary whenever it is not null.
        /// </summary>
        public string strCmdLet = string.Empty;

        #region "Fix for Update Management Group When Source database is deleted.Bug# 202255."

        /// <summary>
        /// Ten recovery flags, all true, until SetCloneStructure replaces the array. The array is
        /// passed by reference to StartClone and StartCloneReplica.
        /// </summary>
        public bool[] m_pbRecovery = new bool[] { true, true, true, true, true, true, true, true, true, true };

        /// <summary>
        /// Instances for clone targets, replaced by SetCloneStructure and passed by reference to
        /// the clone start calls.
        /// </summary>
        public List<string> m_lstNewSqlServerInstances = new List<string>();

        #endregion "Fix for Update Management Group When Source database is deleted. Bug# 202255."

        /// <summary>
        /// Bit flags. ApplySnapMirrorDestinationSettings returns at once when the value is zero,
        /// and does its work only when the CFS_CONFIG bit is set.
        /// </summary>
        public CONTROL_FILE_SECTION m_eSection;
        /// <summary>
        /// Configuration whose snapMirrorList.pSelectedSrcDestVols holds the source/destination
        /// pairs the user picked. ApplySnapMirrorDestinationSettings matches those pairs against
        /// the server's list.
        /// </summary>
        public SmwCommonConfigure m_commConfig;
        /// <summary>
        /// Filled by GetFlexCloneDestVolumes inside ApplySnapMirrorDestinationSettings: one entry
        /// per source volume, each with its destination list.
        /// </summary>
        public SmSqlSnapMirrorVolume[] m_snapMirrorVolumeList;
        public SmSqlInstances m_pNewSvr;
        /// <summary>
        /// Instance tree used for configuration (the old layout) and for backup (the source of
        /// database, volume and file group details). It is indexed in step with m_pNewSvr.
        /// </summary>
        public SmSqlInstances m_pDBs;
        public long m_pCheck;
        #region Backup parameters
        public int m_nSelected;
        public bool m_bDel;
        public bool m_bDelInExcess;
        /// <summary>
        /// Retention value. It is read as a backup count when m_bDelInExcess is true, otherwise as
        /// days. In verify-only mode it is the number of recent backups to verify, and Load
        /// multiplies m_nTotalTaskLoop by it when it is above 1.
        /// </summary>
        public float m_fKeepShot;
        /// <summary>
        /// Starts as true, so log SIF snapshot deletion is count based until
        /// SetBackupDataStructure2 sets it.
        /// </summary>
        public bool m_bDelSIFSnapshotInExcess = true;
        public bool m_bLogBackupAfter;
        public bool m_bRunLiveDBCCBefore;
        public bool m_bRunLiveDBCCAfter;
        /// <summary>
        /// Management group level. Copied into m_pBkInfo.retentType, which DisplayBackupParameter
        /// maps back to display text.
        /// </summary>
        public EnumRetentionType m_nRetentLevel;
        public bool m_bDelRetainUpMin;

        /// <summary>
        /// Pre- and post-command settings, built with true and false respectively and replaced by
        /// SetBackupDataRunCmd. Each is copied into the backup input only when its IsValidForRun
        /// returns true.
        /// </summary>
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPre = new SMSQLClientCommon.SMSQLRunCmd(true);
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPost = new SMSQLClientCommon.SMSQLRunCmd(false);

        #endregion Backup parameters

        #region Backup Data structure for log backup and snap info

        /// <summary>
        /// Selects the log-only branch in GetBackupInData, DisplayBackupParameter,
        /// ShowBackupTaskList and the rewind logic in SetCurrentTaskStep.
        /// </summary>
        public bool m_bBackupLog;
        public bool m_bLogBkSnapshotSIF;
        public bool m_bDelSIFSnapshot;
        public float m_fKeepSIFSnapshot;
        /// <summary>
        /// When true the summary says logs are not truncated. The value is copied into
        /// m_pBkInfo.bNoTruncateLog.
        /// </summary>
        public bool m_bNoTruncateLog;

        #endregion Backup Data structure for log backup and snap info

        public bool m_bVerify;

        /// <summary>
        /// Verify-only mode. It switches grouping to GetNonRepeatedByVDiskBackInfo, changes the
        /// task list and progress formula, and lets SetCurrentTaskStep go back over rows for
        /// repeated verification passes.
        /// </summary>
        public bool m_bVerifyOnly;

        /// <summary>
        /// Number of backup sets, set to zero and recomputed in GetBackupInData. ShowBackupTaskList
        /// repeats the per-set rows this many times, and DisplayBackupParameter multiplies the
        /// full-backup range by it.
        /// </summary>
        public int m_nGroupSet;
        /// <summary>
        /// True when the grouping step found system databases or stream-based databases.
        /// ShowBackupTaskList then adds a first "Backup set #1" block before the regular sets.
        /// </summary>
        public bool m_bBackSysDb = false;

        /// <summary>
        /// Backup input built from the fields by GetBackupInData. It is handed to StartBackup, and
        /// by reference to the clone starts.
        /// </summary>
        public SmSqlBackupIn m_pBkInfo;

        public bool m_bUpdateMirror;

        public bool m_bVerifyMirrored;

        #region Restore
        /// <summary>
        /// Mount option copied into the backup input and shown in the summary.
        /// SetBackupDataMountPointDir sets it together with m_strMountDir.
        /// </summary>
        public bool m_bUseDrvAvail;
        public string m_strMountDir;
        public SmSqlDataSetDatabases m_pRestoreDbSet;
        /// <summary>
        /// Restore input. BuildRestoreTaskList and DisplayRestoreParameter read it, and the
        /// restore, reseed and clone starts receive it by reference. Start stamps wszTimeStamp into
        /// it for restore, clone-only and reseed.
        /// </summary>
        public SmSqlRestoreDbIn m_pRestoreIn;
        /// <summary>
        /// Number of passes over the task list. It starts at 1 and is part of OnText's divisor, so
        /// it must stay above zero. Grouping adds extra job passes to it, and verify-only mode
        /// multiplies it by the keep count and set count.
        /// </summary>
        public int m_nTotalTaskLoop = 1;

        #endregion

        public int m_dwCookie;
        /// <summary>
        /// Created anew on each Start click. Cancel uses its m_svrAgent and m_jobClient to stop the
        /// job.
        /// </summary>
        public SMSQLAsyncAgent m_svrAsyncAgent;
        public long m_dwStart;
        /// <summary>
        /// Task names. Each name sits at the same index as its id in m_ulTaskList, and the Show...
        /// methods read both lists at that index to build the rows.
        /// </summary>
        public List<string> m_sTaskList = new List<string>();
        public List<int> m_ulTaskList = new List<int>();
        /// <summary>
        /// Progress length in steps, computed by the Display... methods and the setters during
        /// Load. The bar's range is this value times SMSQLKeyStrings.PROGRESS_BASE_STEP, and OnText
        /// caps its target step at this value.
        /// </summary>
        public int m_lProgRange;
        /// <summary>
        /// Steps already drawn. OperationStart resets it through SetOperationProgessRange; the
        /// percent messages in OnText raise it by at most one per message.
        /// </summary>
        private int m_lCurrentStep;
        /// <summary>
        /// Row index of the task shown as running. SetCurrentTaskStep moves it forward, or back
        /// when it rewinds for another set or pass.
        /// </summary>
        public int m_nCurTaskIndex;
        /// <summary>
        /// Row count of the task list, captured at the end of Load and used as part of OnText's
        /// divisor.
        /// </summary>
        public int m_nTotalTasks;
        /// <summary>
        /// Zero-based pass counter. It is raised when SetCurrentTaskStep rewinds, never beyond
        /// m_nTotalTaskLoop - 1, and it shifts OnText's target step by one full task list per pass.
        /// </summary>
        public int m_nCurTaskLoop;

        /// <summary>
        /// Transaction mark name and description. GetBackupInData copies them only for log backups
        /// or a log backup after a full backup, and the summary prints only the non-empty ones.
        /// </summary>
        public string m_wszTLMark = string.Empty;
        public string m_wszTLMarkDesc = string.Empty;

        /// <summary>
        /// WinForms timer, so Clock_Tick runs on the UI thread. Load attaches the handler,
        /// OperationStart starts it and OnOperationEnd stops it.
        /// </summary>
        private System.Windows.Forms.Timer m_Clock = new System.Windows.Forms.Timer();
        /// <summary>
        /// Rows per page. SetCurrentTaskStep scrolls to half a page (eight rows) beyond the current
        /// task, so the upcoming tasks stay visible.
        /// </summary>
        private static int COUNTER_PER_PAGE = 16;
        /// <summary>
        /// The Cancel button's caption is the dialog's run state. It shows this text while an
        /// operation runs, and BUTTON_TEXT_CLOSE after Load and after OnOperationEnd;
        /// buttonCancel_Click branches on the caption.
        /// </summary>
        private static string BUTTON_TEXT_STOP = "&Cancel";
        private static string BUTTON_TEXT_CLOSE = "&Close";
        /// <summary>
        /// Up-to-the-minute retention settings, set by SetBackupStructure. They are copied into the
        /// backup input, and the summary prints them when deletion is on.
        /// </summary>
        private bool m_bNewUtm;
        private bool m_bUtmDays;
        private float m_fUtmKeep;

        #region Clone

        /// <summary>
        /// Federated mode. It changes how backup databases are listed, and it keeps rows from being
        /// marked skipped when the current row is the last named task.
        /// </summary>
        public bool m_bFederated;
        #endregion

        #region DeleteClone
        /// <summary>
        /// Clone deletion or split inputs stored by SetDeleteCloneStructure and passed to
        /// StartDeleteClone or StartSplitClone.
        /// </summary>
        public SmSqlInstances m_pDBsDelClone;
        public int[] m_nServers;
        public int[] m_nDBs;
        public bool m_bTerminateConnection;
        #endregion DeleteClone

        #region SplitClone
        private static int PROGRESS_BASE_STEP = 100;
        #endregion SplitClone   

        /// <summary>
        /// Not read by the code shown here.
        /// </summary>
        public bool m_bTaskShown;
        /// <summary>
        /// LUN list used to resolve disk ids to drive paths in the configuration summary. It is
        /// passed to the configuration and clone starts.
        /// </summary>
        public SmLunList m_pVldList;
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Set by OperationStart; Clock_Tick measures the elapsed time from this point.
        /// </summary>
        private DateTime m_timeStart;
        /// <summary>
        /// Time stamp text built in Load. It is copied into the backup and restore inputs and
        /// passed to the SMSQLAsyncAgent constructor.
        /// </summary>
        public string m_wszTime;

        #region SnapShare Managment

        /// <summary>
        /// Copy-only and share settings stored by SetBackupDataStructure5 and copied into the
        /// backup input by GetBackupInData.
        /// </summary>
        private bool m_bCopyOnlyBackup;
        private bool m_bCopyOnlyLogBackup;
        private EnumBackupToShareType enBackupToShareOption;

        #region SnapShare Log backup management info
        public bool m_bShDelLogs;				// Group 1: Delete older log backups
        /// <summary>
        /// When false, share retention keeps m_nShRetain backups; when true, it keeps
        /// m_fShRetainDays days. GetBackupInData chooses between the two.
        /// </summary>
        public bool m_bShDayBasedRentention;
        public int m_nShRetain;
        public float m_fShRetainDays;
        #endregion SnapShare Log backup Management Info

        #endregion

        DatabaseFilterCriteria m_agParameter;
        /// <summary>
        /// Availability group filter. When it is not null and lists group names, the summary lists
        /// the groups instead of the databases. PopulateAGParamsInBackupInfo then also turns the
        /// backup input into a group-level request.
        /// </summary>
        public DatabaseFilterCriteria AGParameter
        {
            get
            {
                return m_agParameter;
            }
            set
            {
                m_agParameter = value;
            }
        }

        SMSQLClientCommon.SMSQLArchiveParams archiveInfo = new SMSQLClientCommon.SMSQLArchiveParams();
        /// <summary>
        /// Archive settings. They are never null unless a caller assigns null. GetBackupInData
        /// copies them into the remote backup fields, and DescribeAchivalSettings prints them.
        /// </summary>
        public SMSQLClientCommon.SMSQLArchiveParams ArchiveInfo
        {
            get
            {
                return archiveInfo;
            }
            set
            {
                archiveInfo = value;
            }
        }

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableStatus;
        private TabControl tabStatus;
        private TabPage tabTasks;
        private TabPage tabReports;
        private Panel panel1;
        private Button buttonStart;
        private Button buttonCancel;
        private Button buttonPrint;
        private Panel panel2;
        private Label labelTime;
        private Label labelTimeTitle;
        /// <summary>
        /// Task rows. The first column shows the state icon through ImageIndex, the second the task
        /// text, and Tag holds the task id that SetCurrentTaskStep compares against.
        /// </summary>
        private ListView listTasks;
        /// <summary>
        /// Read-only report box. Text appends to it, and Print reads its lines.
        /// </summary>
        private RichTextBox textReport;
        private ColumnHeader columnStatus;
        private ColumnHeader columnTasks;
        public ImageList imageStatus;
        /// <summary>
        /// Custom progress control driven through SetRange, SetPos, GetPos and StepIt. Its Step is
        /// set to 1 in InitializeComponent.
        /// </summary>
        private SMSQLProgressCtrl progressStatus;
        #endregion Controls

        /// <summary>
        /// Stores the agent before InitializeComponent, because Start later validates through it
        /// and builds the async agent from it. Hooks tab changes so the Print button appears only
        /// on the report tab.
        /// </summary>
        public SMSQLStatusDlg(SMSQLAgent svrAgent)
        {
            m_Agent = svrAgent;
            InitializeComponent();
            tabStatus.Selected += new TabControlEventHandler(tabStatus_Selected);
            listTasks.Scrollable = true;
        }

        /// <summary>
        /// Shows the time elapsed since m_timeStart as hh:mm:ss, padding each field to two digits.
        /// For example 1 h 5 min 9 s gives "01:05:09". TimeSpan.Hours drops whole days, so a run
        /// longer than a day shows hours modulo 24. Errors are ignored so the timer keeps ticking.
        /// </summary>
        public void Clock_Tick(Object sender, EventArgs e)
        {
            try
            {
                DateTime timeNow = DateTime.Now;
                TimeSpan timeDuring = timeNow - m_timeStart;
                string strHour, strMinute, strSecond;
                strHour = timeDuring.Hours.ToString();
                if (strHour.Length == 1)
                {
                    strHour = "0" + strHour;
                }
                strMinute = timeDuring.Minutes.ToString();
                if (strMinute.Length == 1)
                {
                    strMinute = "0" + strMinute;
                }
                strSecond = timeDuring.Seconds.ToString();
                if (strSecond.Length == 1)
                {
                    strSecond = "0" + strSecond;
                }
                labelTime.Text = strHour + ":" + strMinute + ":" + strSecond;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Print only applies to the report text, so the button is hidden on the task tab and shown
        /// on the report tab.
        /// </summary>
        public void tabStatus_Selected(Object sender, TabControlEventArgs e)
        {

            if (tabStatus.SelectedTab == tabTasks)
            {
                buttonPrint.Visible = false;
            }
            else if (tabStatus.SelectedTab == tabReports)
            {
                buttonPrint.Visible = true;
            }
        }

        /// <summary>
        /// Shows a wait cursor while the print dialog is prepared, and restores it in finally even
        /// if printing fails.
        /// </summary>
        void buttonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Print();
            }

            catch (Exception)
            { }

            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prints the report by wrapping it in a pre block of a blank in-memory browser page and
        /// opening that browser's print dialog. An empty report returns without showing anything.
        /// Any failure is shown in a message box that points the user to printing from the reports
        /// view.
        /// </summary>
        public void Print()
        {
            try
            {
                string[] lines = textReport.Lines;
                if (lines == null || lines.Length <= 0)
                    return;
                string strText = string.Empty;
                for (int i = 0; i < lines.Length; i++)
                {
                    // Ampersands are escaped first so the entities added for < and > are not
                    // escaped a second time. For example "a<b&c" becomes "a&lt;b&amp;c".
                    strText += lines[i].Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
                    strText += System.Environment.NewLine;
                }

                // The browser control is never shown; it only serves as a host for the print
                // dialog.
                WebBrowser browser = new WebBrowser();
                browser.AllowNavigation = true;

                //bug-id:528344 MountDir: replace empty xhtml page with simple html to avoid  'Failed' issue
                browser.Navigate("about:blank");

                HtmlDocument doc = browser.Document;
                
                //Bug-878102 Invalid mark display in unicode format in browser window
                doc.Write(string.Empty);

                doc.Write("<pre>" + strText + "</pre>");
                // Short pause on the UI thread between writing the page and opening the print
                // dialog.
                Thread.Sleep(100);

                browser.ShowPrintDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to implement the printer dialog. Print the report from the Reports view.\nDetails : " + ex.Message + "\nStack Trace : " + ex.StackTrace, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Must be called before the form loads, because Load, Start and the callbacks all branch
        /// on the stored number.
        /// </summary>
        public void SetType(uint nType)
        {
            m_nType = nType;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Acts according to the button caption. In the Close state it marks the server inactive,
        /// closes the dialog and possibly the launching form. In the Cancel state it asks for
        /// confirmation, then signals the agent and cancels the job. With any other caption it
        /// tells the user to wait.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                string strText = buttonCancel.Text;

                if (strText == BUTTON_TEXT_CLOSE)
                {
                    try
                    {
                        // Failures here are ignored, so the dialog can still close.
                        SMSQLActiveOperations.SetInActive(m_Agent.m_strServer);
                    }
                    catch (Exception)
                    {
                    }

                    Close();
                    try
                    {
                        // Only after an operation was started from this dialog (bOpInvoked) and
                        // with bIsInit set is the launching form closed too. Otherwise
                        // buttonStart_Click has already handled it.
                        if ((m_Launch != null) && (bIsInit) && bOpInvoked)
                        {
                            m_Launch.Close();
                            m_Launch = null;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (strText == BUTTON_TEXT_STOP)
                {
                    // Cancelling only sends requests; the dialog stays in the Cancel state until
                    // OnOperationEnd switches the caption back to Close.
                    if (MessageBox.Show("Warning: Do not cancel an operation that has already started. " +
                        "You might encounter unknown issues after you cancel a running operation.\n\n" +
                        "Are you sure that you want to cancel this operation?",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        #region User operation cancel implementation
                        // Sets the cancel flag only when the async agent holds a server agent, and
                        // cancels the job only when a job client exists. Either may be missing
                        // depending on how the operation was started.
                        if(m_svrAsyncAgent.m_svrAgent != null)
                            m_svrAsyncAgent.SetUserCancel();

                        SmSqlJobClient jobClient = m_svrAsyncAgent.m_jobClient;
                        if(jobClient != null)
                            jobClient.CancelJob();

                        #endregion Exception handling improved for stop button.
                    }
                }
                else
                {
                    // Reached when the caption matches neither constant.
                    MessageBox.Show("Operation not complete. Please wait.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("The Cancel operation failed.\nDetails : " + exp.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the bar range to m_lProgRange times SMSQLKeyStrings.PROGRESS_BASE_STEP for backup,
        /// restore, reseed, configuration, clone, clone-only and clone deletion. For example a
        /// range of 32 steps spans 32 base steps. For replica clone, split clone and other types
        /// the range is left unchanged.
        /// </summary>
        void SetOperationProgessRange()
        {
            try
            {
                // Restarts step counting so OnText's one-step-per-message rule begins from zero.
                m_lCurrentStep = 0;
                if (m_nType == (uint)SMSQLOperation.SMOP_BACKUP)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_RESTORE)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_RESEED)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CONFIG)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_DEL)
                {
                    progressStatus.SetRange(0, m_lProgRange * SMSQLKeyStrings.PROGRESS_BASE_STEP);
                }
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Switches the dialog into the running state: Start is disabled, the caption becomes
        /// Cancel, the clock starts at one-second ticks, the bar is reset to 0 and the range is
        /// set. buttonStart_Click calls it before each Start... call so the UI is ready before the
        /// first message arrives.
        /// </summary>
        void OperationStart()
        {
            try
            {
                bOpInvoked = true;
                buttonStart.Enabled = false;
                buttonCancel.Text = BUTTON_TEXT_STOP;
                m_timeStart = DateTime.Now;
                m_Clock.Interval = (1000);
                m_Clock.Start();
                labelTime.Visible = true;
                labelTimeTitle.Visible = true;
                progressStatus.SetPos(0);

                SetOperationProgessRange();
            }
            catch (Exception)
            { }
            catch
            { }
        }
        /// <summary>
        /// Checks that the agent is initialised, builds a new SMSQLAsyncAgent and starts the job
        /// that matches m_nType. Each if is tested in turn, but m_nType holds one value, so one
        /// block runs at most. Every exception is swallowed, so a failed start leaves the dialog as
        /// it is.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                #region Redundent operation fail open for smcore running
                try
                {
                    // When the launching form has not been marked as initialised, it is closed as
                    // soon as the user starts. Otherwise it is closed together with this dialog.
                    if ((m_Launch != null) && (!bIsInit))
                    {
                        m_Launch.Close();
                        m_Launch = null;
                    }
                }
                catch (Exception) {}

                #endregion redundent operation fail open for smcore running

                //Bug-794554 Advance backup parameter null exception added 
                #region Exception handling improved for advanced settings.
                if (!m_Agent.ValidateISnapMgr())
                {
                    // Without a valid engine no agent is created and the dialog stays in its
                    // pre-start state.
                    Logger.Write("SnapManager for SQL Server is not initialized .", "Critical");
                    MessageBox.Show("SnapManager for SQL Server is not initialized. ",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                #endregion Exception handling improved for advanced settings.
                // A fresh agent is created for each start and is given this dialog, so it can call
                // back into OnText, OnTasksStep and OnOperationEnd.
                m_svrAsyncAgent = new SMSQLAsyncAgent(m_Agent, this, m_wszTime);
                if (m_nType == (uint)SMSQLOperation.SMOP_CONFIG)
                {
                    OperationStart();
                    // Configuration passes the old and new instance trees, the per-disk SIF sets,
                    // the configuration input and the LUN list stored by SetConfigureStructure.
                    m_svrAsyncAgent.StartConfig(m_pDBs, m_pNewSvr, m_pOldMDbs, m_pNewMDbs, m_pCfgIn, m_pVldList);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_BACKUP)
                {
                    OperationStart();
                    #region Skip supported vss shadows
                    //backup operation
                    m_svrAsyncAgent.StartBackup(m_pBkInfo);
                    #endregion
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_RESTORE)
                {
                    OperationStart();
                    // The restore input gets the dialog's time stamp before it is passed by
                    // reference to the agent.
                    m_pRestoreIn.wszTimeStamp = m_wszTime;
                    m_svrAsyncAgent.StartRestore(ref m_pRestoreIn, ref m_pRestoreDbSet);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_DEL)
                {
                    OperationStart();                    
                    m_svrAsyncAgent.StartDeleteClone(m_pDBsDelClone, m_nServers, m_nDBs, m_bTerminateConnection);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_CLONE)
                {
                    OperationStart();
                    // A full clone passes the backup input built in Load together with the restore
                    // input. The collections are passed by reference, so the agent may replace
                    // them.
                    m_svrAsyncAgent.StartClone(ref m_pBkInfo, ref m_pRestoreIn, ref m_pRestoreDbSet, ref m_htNewDBs, ref m_pbRecovery, ref m_lstNewSqlServerInstances, ref m_pVldList);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY)
                {
                    OperationStart();
                    m_pRestoreIn.wszTimeStamp = m_wszTime;
                    // Clone-only reuses the restore path; the bClone flag on the agent is what
                    // sets it apart.
                    m_svrAsyncAgent.bClone = true;
                    m_svrAsyncAgent.StartRestore(ref m_pRestoreIn, ref m_pRestoreDbSet);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_REPLICA_CLONE)
                {
                    OperationStart();
                    m_svrAsyncAgent.StartCloneReplica(ref m_pBkInfo, ref m_pRestoreIn, ref m_pRestoreDbSet, ref m_htNewDBs, ref m_pbRecovery, ref m_lstNewSqlServerInstances);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_RESEED)
                {
                    OperationStart();
                    m_pRestoreIn.wszTimeStamp = m_wszTime;
                    m_svrAsyncAgent.StartReseed(ref m_pRestoreIn, ref m_pRestoreDbSet);
                }
                if (m_nType == (uint)SMSQLOperation.SMOP_DBCLONE_SPLIT)
                {
                    OperationStart();
                    // The split uses the agent's own LUN list rather than m_pVldList.
                    m_svrAsyncAgent.StartSplitClone(m_pDBsDelClone, m_nServers, m_nDBs, m_Agent.m_pVldList);
                }
            }
            catch (Exception)
            { }
            catch
            { }
        }
        /// <summary>
        /// Used by OnText to send itself back to the UI thread.
        /// </summary>
        public delegate void OnTextDelegate(SmNotifyMessage pMsg, int nType);
        /// <summary>
        /// Receives a notification from the agent. Off the UI thread it queues itself with
        /// BeginInvoke and returns, so the caller does not block. On the UI thread it appends the
        /// text and moves the bar toward a target step proportional to the tasks completed so far
        /// across all passes.
        /// </summary>
        public void OnText(SmNotifyMessage pMsg, int nType)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new OnTextDelegate(OnText), new object[] { pMsg, nType });
                    return;
                }
                #region regular operation text interface

                Text(pMsg.wszText);

                int nStep;
                // Guards the division against the zero task and pass counts that exist before Load
                // completes. With either count at zero the target step is 0 and the bar does not
                // move.
                if (m_nTotalTasks != 0 && m_nTotalTaskLoop != 0)
                {
                    // Target step = range × (tasks finished, counting full earlier passes) /
                    // (tasks × passes). For example, with a range of 32, 18 rows, pass 0 of 1 and
                    // current index 8: 32 × 9 / 18 = 16.
                    nStep = (m_lProgRange * (m_nCurTaskIndex + 1 + (m_nTotalTasks * m_nCurTaskLoop))) / (m_nTotalTasks * m_nTotalTaskLoop);
                }
                else
                {
                    nStep = 0;
                }

                // In the last pass, the current index plus one plus the earlier passes can exceed
                // the total, so the target is capped at the range.
                if (nStep > m_lProgRange)
                {
                    nStep = m_lProgRange;
                }

                switch (nType)
                {
                    case (int)EventLogType.ntPercent:
                        {
                            #region Percent progress
                            // A percent message moves the bar by at most one step toward the
                            // target, to m_lCurrentStep times the base step. For example, with
                            // target 16 and 10 steps drawn, the bar moves to step 11. It never
                            // moves back past a position already reached.
                            if (m_lCurrentStep < nStep)
                            {
                                m_lCurrentStep++;
                                if (progressStatus.GetPos() < nStep * SMSQLKeyStrings.PROGRESS_BASE_STEP)
                                {
                                    int lNew = m_lCurrentStep * SMSQLKeyStrings.PROGRESS_BASE_STEP;
                                    progressStatus.SetPos(lNew);
                                }
                            }
                            #endregion
                        }
                        break;

                    case (int)EventLogType.ntUserDefinedPercent:
                        {
                            #region User defined percent progress
                            if (m_lCurrentStep < nStep)
                            {
                                m_lCurrentStep++;
                                if (progressStatus.GetPos() < nStep * SMSQLKeyStrings.PROGRESS_BASE_STEP)
                                {
                                    int lNew = m_lCurrentStep * SMSQLKeyStrings.PROGRESS_BASE_STEP;
                                    progressStatus.SetPos(lNew);
                                }
                            }
                            #endregion
                        }
                        break;

                    default:
                        {
                            #region Simple increment progress
                            // Any other message type advances the bar with StepIt (one unit, since
                            // Step is 1) while it is below the target's base-step position, then
                            // derives m_lCurrentStep from the new position by integer division.
                            if (progressStatus.GetPos() <= (nStep * SMSQLKeyStrings.PROGRESS_BASE_STEP) - 1)
                            {
                                progressStatus.StepIt();
                                m_lCurrentStep = (progressStatus.GetPos() / SMSQLKeyStrings.PROGRESS_BASE_STEP);
                            }
                            #endregion
                        }
                        break;
                }

                #endregion // end of the first round operation.
                
            }
            catch (Exception)
            { }
            catch
            { }
        }
        public delegate void OnTasksStepDelegate(int nTask);
        /// <summary>
        /// Moves the highlighted task row for the task id the agent reports, first switching to the
        /// UI thread. Rows are not updated for the restore-only type.
        /// </summary>
        public void OnTasksStep(int nTask)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new OnTasksStepDelegate(OnTasksStep), new object[] { nTask });
                    return;
                }

                if (m_nType != (uint)SMSQLOperation.SMOP_RESTORE_ONLY)
                    SetCurrentTaskStep(nTask);
            }
            catch (Exception)
            { }
            catch
            { }
        }

        /// <summary>
        /// Marks the row whose Tag equals the reported task id as running and the previous one as
        /// done. If the next row does not carry that id, it searches for the matching row. Along
        /// the way it may go back over rows for a repeated verify pass, rewind to a set's license
        /// check for the next set, or jump to the done row and mark the skipped rows with image 2.
        /// </summary>
        void SetCurrentTaskStep(int ulTask)
        {
            try
            {
                bool bAlreadyOk = false;
                // The done-with-SIF-failure id is handled as the normal backup done id, but
                // bAlreadyOk leaves the done row showing as running (image 1) instead of finished.
                if (ulTask == SMSQLKeyStrings.TASKID_BACKUP_DONE_FAILSNAPINFO)
                {
                    ulTask = (int)SMSQLKeyStrings.TASKID_BACKUP_DONE;
                    bAlreadyOk = true;
                }

                int ruCount = listTasks.Items.Count;
                #region This block prevent increment task step when error occur
                // Once the index has reached or passed the last row, further ids are ignored, so
                // late messages after an error cannot push past the list.
                if (m_nCurTaskIndex >= ruCount)
                {
                    return;
                }
                #endregion This block prevent increment task step when error occur

                int ruIndex = m_nCurTaskIndex + 1;

                #region Exception handling improved for skip next tasks.
                bool bSkip = false;
                // bSkip means the id is not the next row's task. When the current row is the last,
                // bSkip stays false and ruIndex points one past the end.
                if (ruIndex < ruCount && (int)listTasks.Items[ruIndex].Tag != ulTask)
                {
                    bSkip = true;
                }
                #endregion // end of the exception handling for skipping jump to next tasks.

                int idx = 0;
                int nSearchStart = 0;

                #region Bug 201558 adjust status indicator for re-verify operation

                if (bSkip)
                {
                    // While searching, -1 means "not found"; the return below then ignores the id.
                    ruIndex = -1;
                    nSearchStart = m_nCurTaskIndex;
                    if (m_bVerifyOnly)
                    {
                        /* In on-demand re-verification, the verification could be multiple times. */
                        for (int i = m_nCurTaskIndex; i > 0; i--)
                        {
                            if ((int)listTasks.Items[i].Tag == ulTask)
                            {
                                nSearchStart = i;
                                break;
                            }
                        }
                        if (nSearchStart < m_nCurTaskIndex)
                        {
                            for (int i = nSearchStart; i <= m_nCurTaskIndex; i++)
                            {
                                listTasks.Items[i].ImageIndex = 3;
                            }
                            // A repeated mount row starts a new verification pass, which raises
                            // the pass counter used by OnText, never beyond the last pass.
                            if (ulTask == SMSQLKeyStrings.TASKID_BACKUP_DBCC_MOUNT_DB && m_nCurTaskLoop < m_nTotalTaskLoop - 1)
                            {
                                m_nCurTaskLoop++;
                            }
                        }
                    }
                    else if (!m_bBackupLog && ulTask == SMSQLKeyStrings.TASKID_BACKUP_SUBJOB_START)
                    {
                        // A sub-job start in a non-log backup rewinds to the most recent
                        // license-check row before the current one. Rows in that span that
                        // finished or are running become done, the others are reset.
                        for (int i = m_nCurTaskIndex; i > 0; i--)
                        {
                            if ((int)listTasks.Items[i].Tag == SMSQLKeyStrings.TASKID_BACKUP_CHECK_LICENSE)
                            {
                                nSearchStart = i;
                                break;
                            }
                        }
                        if (nSearchStart < m_nCurTaskIndex)
                        {
                            for (int i = nSearchStart; i <= m_nCurTaskIndex; i++)
                            {
                                if (TaskState(i) == SmTaskState.eOk || TaskState(i) == SmTaskState.eExecuting)
                                {
                                    SetTaskState(i, SmTaskState.eOk);
                                }
                                else
                                {
                                    listTasks.Items[i].ImageIndex = 3;
                                }
                            }
                            // The index is set to one row before the license check, so the next
                            // reported id (the license check) is the "next row" and advances
                            // normally. For example, with the check at row 2, the index becomes 1.
                            // With the check at row 1, the index becomes 0.
                            m_nCurTaskIndex = nSearchStart > 1 ? nSearchStart - 1 : 0;
                            if (m_nCurTaskLoop < m_nTotalTaskLoop - 1)
                            {
                                m_nCurTaskLoop++;
                            }
                            listTasks.EnsureVisible(m_nCurTaskIndex);
                            return;
                        }
                    }
                    // Forward search from the search start for the first row carrying the id. When
                    // nothing earlier was found, the search starts at the current row.
                    for (int i = nSearchStart; i < ruCount; i++)
                    {
                        if ((int)listTasks.Items[i].Tag == ulTask)
                        {
                            ruIndex = i;
                            break;
                        }
                    }
                }

                #endregion // end of the handling for explicit indicator adjusting.

                // Ids that match no row are ignored and leave the list unchanged.
                if (ruIndex == -1) return;

                bool bDone = false;
                if (bSkip)
                {
                    // A done id that arrives early jumps straight to the done row and marks it and
                    // every row in between with image 2. TaskState reads image 2 as eErr, and
                    // SetOperationEnd turns it into done for most types after a successful run.
                    if (ulTask == SMSQLKeyStrings.TASKID_BACKUP_DONE
                        || ulTask == SMSQLKeyStrings.TASKID_RESTORE_DONE
                        || ulTask == SMSQLKeyStrings.TASKID_CONFIG_DONE
                        || ulTask == SMSQLKeyStrings.TASKID_DELETECLONE_DONE)
                    {
                        /* Directly list the rest items as finished. */
                        if (!(m_bFederated && m_sTaskList.Count == (m_nCurTaskIndex + 1)))
                        {
                            for (idx = m_nCurTaskIndex; idx <= ruIndex; idx++)
                            {
                                listTasks.Items[idx].ImageIndex = 2;
                                listTasks.Items[idx].Selected = true;
                                listTasks.Items[idx].Focused = true;
                            }
                            m_nCurTaskIndex = ruIndex;
                            // For the SIF-failure variant of done, the final row is shown as
                            // running instead of done.
                            if (bAlreadyOk)
                            {
                                listTasks.Items[m_nCurTaskIndex].ImageIndex = 1;
                                listTasks.Items[m_nCurTaskIndex].Selected = true;
                                listTasks.Items[m_nCurTaskIndex].Focused = true;
                            }
                            bDone = true;
                        }
                    }
                }

                if (!bDone)
                {
                    #region Bug 201558 adjust status indicator for re-verify operation

                    // Except for a verify-only pass that went back to an earlier row, the previous
                    // row is shown as done. Running rows before it are also set to done, since
                    // ChangeTaskStatus with an index covers rows 0 to index - 1.
                    if ((!bSkip) || (!m_bVerifyOnly) || (nSearchStart >= m_nCurTaskIndex))
                    {
                        // Only a row that was selected (that is, was made current earlier) gets
                        // the done icon, so the untouched first row keeps its icon on the first
                        // call.
                        if (listTasks.Items[m_nCurTaskIndex].Selected)
                        {
                            ChangeTaskStatus(m_nCurTaskIndex, SmTaskState.eExecuting, SmTaskState.eOk);
                            listTasks.Items[m_nCurTaskIndex].ImageIndex = 0;
                            listTasks.Items[m_nCurTaskIndex].Selected = true;
                            listTasks.Items[m_nCurTaskIndex].Focused = true;
                        }
                    }
                    #endregion

                    // The target row becomes current and shows the running icon (image 1),
                    // selected and focused.
                    m_nCurTaskIndex = ruIndex;
                    listTasks.Items[m_nCurTaskIndex].ImageIndex = 1;
                    listTasks.Items[m_nCurTaskIndex].Selected = true;
                    listTasks.Items[m_nCurTaskIndex].Focused = true;
                }
                    // Scrolls to half a page below the current row, clamped to the last row. For
                    // example current 4 in 10 rows gives 12, clamped to 9.
                    int nDisplayIndex = m_nCurTaskIndex + (COUNTER_PER_PAGE / 2);
                    if (nDisplayIndex > (listTasks.Items.Count - 1))
                    {
                        nDisplayIndex = (listTasks.Items.Count - 1);
                    }

                    listTasks.EnsureVisible(nDisplayIndex);
               
                }
            
            catch (Exception)
            { }
            catch
            { }
        }
        /// <summary>
        /// Appends one line to the report and scrolls to it. A null string is ignored, so callers
        /// may pass unchecked values. Text is used both for the pre-start summary and for the
        /// agent's live messages.
        /// </summary>
        public void Text(string strText)
        {
            try
            {
                #region Verify string validity

                if (strText == null)
                {
                    return;
                }

                #endregion Verify string validity

                textReport.AppendText(strText);
                textReport.AppendText("\n");
                textReport.ScrollToCaret();
                // Gives focus back to the form after writing to the report.
                this.Select();
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Adds one row per entry of m_sTaskList, numbered "Task 1 : …" onward, with the matching
        /// id from m_ulTaskList in Tag. m_ulTaskList must therefore hold at least as many entries.
        /// The rows are inserted at increasing positions, so they keep list order.
        /// </summary>
        public void ShowConfigTaskList()
        {
            int idx = 0;
            for (int i = 0; i < m_sTaskList.Count; i++)
            {
                ListViewItem item = new ListViewItem("", 3);

                listTasks.Items.Insert(idx, item);
                item.Tag = m_ulTaskList[i];


                #region Task name modification

                item.SubItems.Add("Task " + (i + 1).ToString() + " : " + m_sTaskList[i]);
                #endregion                

                idx++;
            }
        }

        #region Delete Clone
        /// <summary>
        /// Adds the four fixed clone-deletion tasks (start, delete, clean up, done) to both lists
        /// and creates one numbered row per task. The done row's id lets SetCurrentTaskStep jump to
        /// the end.
        /// </summary>
        public void ShowDeleteCloneTaskList()
        {
            m_sTaskList.Add(SMSQLKeyStrings.TASK_DELETECLONE_START);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_DELETECLONE_DELETE);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_DELETECLONE_CLEANUP);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_DELETECLONE_DONE);

            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_DELETECLONE_START);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_DELETECLONE_DELETE);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_DELETECLONE_CLEANUP);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_DELETECLONE_DONE);

            for (int i = 0; i < m_sTaskList.Count; i++)
            {
                ListViewItem item = new ListViewItem("", 3);

                listTasks.Items.Insert(i, item);
                item.Tag = m_ulTaskList[i];

                #region Task name modification

                item.SubItems.Add("Task " + (i + 1).ToString() + " : " + m_sTaskList[i]);

                #endregion
            }
        }
        #endregion

        /// <summary>
        /// Adds the three fixed split tasks (start, split, done) to both lists and creates one
        /// numbered row for each, starting at "Task 1".
        /// </summary>
        public void ShowSplitCloneTaskList()
        {
            m_sTaskList.Add(SMSQLKeyStrings.TASK_SPLITCLONE_START);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_SPLITCLONE_SPLIT);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_SPLITCLONE_DONE);

            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_SPLITCLONE_START);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_SPLITCLONE_SPLIT);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_SPLITCLONE_DONE);

            for (int i = 0; i < m_sTaskList.Count; i++)
            {
                ListViewItem item = new ListViewItem("", 3);

                listTasks.Items.Insert(i, item);
                item.Tag = m_ulTaskList[i];

                #region Task name modification

                item.SubItems.Add("Task " + (i + 1).ToString() + " : " + m_sTaskList[i]);

                #endregion
            }
        }

        /// <summary>
        /// Builds the backup task rows. The list starts with an unnumbered start row, followed by
        /// either the verify-only tasks, the log backup tasks, or optional system-database rows and
        /// per-set rows, and ends with a done row. Labels use list positions, so the per-set rows
        /// repeat the same numbers. m_nGroupSet and m_bBackSysDb must already be set by
        /// GetBackupInData.
        /// </summary>
        public void ShowBackupTaskList()
        {
            string strOut;
            int i = 0;
            int counter = 0;
            int delta = 0;
            int nStart = 0;
            int endIndex = 1;
            m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_START_BACKUP);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_START_BACKUP);
            ListViewItem itemHold = new ListViewItem("", 3);
            listTasks.Items.Insert(delta, itemHold);
            itemHold.Tag = m_ulTaskList[nStart];
            // The first row shows only the task name, without a "Task n" prefix.
            strOut = String.Format("{0}", m_sTaskList[0]);
            itemHold.SubItems.Add(strOut);
            itemHold.Tag = m_ulTaskList[0];
            delta++;

            if (m_bVerifyOnly)
            {
                #region Task data structure for Task list

                // Verify-only uses five fixed tasks: mount, attach, verify, detach and dismount.
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DBCC_MOUNT_DB);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DBCC_MOUNT_DB);
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DBCC_ATTACH_DB);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DBCC_ATTACH_DB);
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_VERIFY_DBS);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_VERIFY_DBS);
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DBCC_DETACH_DB);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DBCC_DETACH_DB);
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DBCC_DISMOUNT_DB);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DBCC_DISMOUNT_DB);

                #endregion Task data structure for Task list
                // Rows for verify-only are added only when GetBackupInData found at least one
                // group. With no groups only the start row remains.
                if (m_nGroupSet > 0)
                {
                    #region Make Backup Task list if local backup
                    counter = 1;
                    for (; counter < m_sTaskList.Count; counter++)
                    {
                        ListViewItem item = new ListViewItem("", 3);
                        listTasks.Items.Insert(delta, item);
                        strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                        item.SubItems.Add(strOut);
                        item.Tag = m_ulTaskList[counter];
                        delta++;
                    }

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DONE);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DONE);
                    ListViewItem itemDone = new ListViewItem("", 3);
                    listTasks.Items.Insert(delta, itemDone);
                    // counter has reached the list count before the done entry was added, so it
                    // points at that entry, and the done row is labelled with the next number.
                    strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                    itemDone.SubItems.Add(strOut);
                    itemDone.Tag = m_ulTaskList[counter];
                    delta++;
                    #endregion Bug 192002
                }
            }
            else if (m_bBackupLog)
            {
                // Log backup: a license check and a log backup, then the verify, SIF snapshot and
                // deletion tasks each when its option is set. With all options on there are 6
                // numbered rows plus the done row.
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_CHECK_LICENSE);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_CHECK_LICENSE);
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_BKUP_LOGS);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_BKUP_LOGS);

                if (m_bVerify)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_VERIFY_LOGS);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_VERIFY_LOGS);
                }

                if (m_bLogBkSnapshotSIF)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_SNAPSHOT_LOGSNAPINFO);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_SNAPSHOT_LOGSNAPINFO);
                }

                if (m_bDel)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_OLDBACKUP);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_OLDBACKUP);
                }

                if (m_bDelSIFSnapshot)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_LOGSNAPINFO);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_LOGSNAPINFO);
                }

                counter = 1;
                for (; counter < m_sTaskList.Count; counter++)
                {
                    ListViewItem item = new ListViewItem("", 3);
                    listTasks.Items.Insert(delta, item);
                    strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                    item.SubItems.Add(strOut);
                    item.Tag = m_ulTaskList[counter];
                    delta++;
                }

                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DONE);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DONE);
                ListViewItem itemDone = new ListViewItem("", 3);
                listTasks.Items.Insert(delta, itemDone);
                strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                itemDone.SubItems.Add(strOut);
                itemDone.Tag = m_ulTaskList[counter];
                delta++;
            }
            else
            {
                // Full backup. When system databases were found, their block comes first, labelled
                // "Backup set #1", with its own tasks from sysId onward. endIndex then marks where
                // the per-set tasks begin.
                int sysId = 0;
                if (m_bBackSysDb)
                {
                    #region Make Backup Task list for System DB Part
                    sysId = m_sTaskList.Count;
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_CHECK_LICENSE);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_CHECK_LICENSE);

                    #region Add TASK AvailabilityDB Status check in Progress card
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DATABASE_HEADER);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DATABASE_HEADER);
                    #endregion

                    if (m_bLogBackupAfter)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_BKUP_LOGS);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_BKUP_LOGS);
                    }

                    if (m_bLogBkSnapshotSIF)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_SNAPSHOT_LOGSNAPINFO);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_SNAPSHOT_LOGSNAPINFO);
                    }

                    if (m_bDel)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_OLDBACKUP);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_OLDBACKUP);

                        if (m_bDelSIFSnapshot)
                        {
                            m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_LOGSNAPINFO);
                            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_LOGSNAPINFO);
                        }
                    }

                    ListViewItem itemSys = new ListViewItem("", 3);

                    listTasks.Items.Insert(delta, itemSys);
                    strOut = String.Format("Backup set #{0}", i + 1);
                    itemSys.SubItems.Add(strOut);
                    // Set headers carry id 0, so a task id never matches them.
                    itemSys.Tag = 0;
                    delta++;
                    counter = sysId;
                    for (; counter < m_sTaskList.Count; counter++)
                    {
                        ListViewItem item = new ListViewItem("", 3);
                        listTasks.Items.Insert(delta, item);
                        strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                        item.SubItems.Add(strOut);
                        item.Tag = m_ulTaskList[counter];
                        delta++;
                    }

                    #endregion System DB handling for backup list preparation.
                    // The per-set loop below starts after the system-database entries, so the
                    // system tasks are not repeated in every set. Without system databases
                    // endIndex stays 1, just after the start task.
                    endIndex = m_ulTaskList.Count;
                }
                // The per-set tasks are added to the lists once and the rows are repeated
                // m_nGroupSet times. For example, with two sets and no options there are 7 tasks
                // per set: start, header, 7 rows, header, 7 rows, done = 18 rows, with "Task 1…7"
                // shown twice.
                if (m_nGroupSet > 0)
                {
                    #region Make Backup Task list if local backup

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_CHECK_LICENSE);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_CHECK_LICENSE);

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_RENAME_OLDFOLDER);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_RENAME_OLDFOLDER);

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_RENAME_OLDSNAPSHOT);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_RENAME_OLDSNAPSHOT);

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_CREATE_SNAPINFO);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_CREATE_SNAPINFO);

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_START_VDI);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_START_VDI);

                    #region Add TASK AvailabilityDB Status check in Progress card
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DATABASE_HEADER);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DATABASE_HEADER);
                    #endregion

                    m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_SNAPSHOT_DB);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_SNAPSHOT_DB);

                    if (m_bLogBackupAfter)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_BKUP_LOGS);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_BKUP_LOGS);
                    }

                    if (m_bLogBkSnapshotSIF)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_SNAPSHOT_LOGSNAPINFO);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_SNAPSHOT_LOGSNAPINFO);
                    }

                    if (m_bVerify)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_VERIFY_DBS);
                        // The verify row is tagged with the DBCC mount id, so SetCurrentTaskStep
                        // advances to it when that id is reported.
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DBCC_MOUNT_DB);
                    }

                    if (m_bDel)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_OLDBACKUP);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_OLDBACKUP);

                        if (m_bDelSIFSnapshot)
                        {
                            m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DELETE_LOGSNAPINFO);
                            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DELETE_LOGSNAPINFO);
                        }
                    }

                    i = 0;
                    for (; i < m_nGroupSet; i++)
                    {
                        ListViewItem itemSet = new ListViewItem("", 3);

                        listTasks.Items.Insert(delta, itemSet);
                        // When a system block exists it takes "#1", so the regular sets are
                        // numbered from 2.
                        strOut = String.Format("Backup set #{0}", m_bBackSysDb ? i + 2 : i + 1);
                        itemSet.SubItems.Add(strOut);
                        itemSet.Tag = 0;
                        delta++;
                        counter = endIndex;
                        for (; counter < m_sTaskList.Count; counter++)
                        {
                            ListViewItem item = new ListViewItem("", 3);
                            listTasks.Items.Insert(delta, item);
                            strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                            item.SubItems.Add(strOut);
                            item.Tag = m_ulTaskList[counter];
                            delta++;
                        }
                    }
                    #endregion Bug 192002
                }

                #region Common Done Task
                // When a set or system loop ran, counter ends at the list count before the done
                // entry was added, so it indexes that entry.
                m_sTaskList.Add(SMSQLKeyStrings.TASK_BACKUP_DONE);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_BACKUP_DONE);
                ListViewItem itemDone = new ListViewItem("", 3);
                listTasks.Items.Insert(delta, itemDone);
                strOut = String.Format("Task {0} : {1}", counter, m_sTaskList[counter]);
                itemDone.SubItems.Add(strOut);
                itemDone.Tag = m_ulTaskList[counter];
                delta++;
                #endregion
            }
        }

        #region main UI progress tasklist populaator

        /// <summary>
        /// Prepares the dialog for the chosen type. It builds the time stamp, attaches the clock,
        /// puts the button in Close state and then runs the type's summary and task-list builders.
        /// The order matters: GetBackupInData must run before DisplayBackupParameter and
        /// ShowBackupTaskList, and DisplayRestoreParameter before the restore list. Finally it
        /// counts the rows for OnText.
        /// </summary>
        private void SMSQLStatusDlg_Load(object sender, EventArgs e)
        {
            try
            {
                Text("SnapManager for SQL Server");
                m_Clock.Tick += new EventHandler(Clock_Tick);
                m_Clock.Interval = (1000);
                DateTime time = DateTime.Now;
                SMSQLTime sqlTime = new SMSQLTime(time);

                // Time stamp as month-day-year_hour.minute.second, taken from SMSQLTime's fields.
                // It becomes m_wszTime and is passed to the backup, restore and agent.
                string strTime = string.Format("{0}-{1}-{2}_{3}.{4}.{5}", sqlTime.Month, sqlTime.Day, sqlTime.Year,
                            sqlTime.Hours, sqlTime.Minutes, sqlTime.Seconds);
                m_wszTime = strTime;

                labelTimeTitle.Visible = false;
                labelTime.Visible = false;
                buttonCancel.Text = BUTTON_TEXT_CLOSE;

                if (m_nType == (uint)SMSQLOperation.SMOP_BACKUP)
                {
                    // Save the parameters in the Backup Data Structure
                    GetBackupInData();
                    // GetBackupInData returns early without building an input when no databases
                    // are selected. The exception this line then throws is swallowed, and the rest
                    // of the setup is skipped.
                    m_pBkInfo.strCmdLet = strCmdLet;
                    DisplayBackupParameter();
                    base.Text = "Backup Status";
                    tabTasks.Text = "            Backup Task List            ";
                    tabReports.Text = "            Backup Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    ShowBackupTaskList();
                    // A verify-only run repeats the task list once for each kept backup and once
                    // for each set. For example, keeping 3 backups over 2 sets gives 6 passes.
                    if (m_bVerifyOnly)
                    {
                        if (m_fKeepShot > 1)
                            m_nTotalTaskLoop *= (int)m_fKeepShot;
                        if (m_nGroupSet > 1)
                            m_nTotalTaskLoop *= m_nGroupSet;
                    }
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_RESTORE)
                {
                    DisplayRestoreParameter();
                    BuildRestoreTaskList();
                    base.Text = "Restore Status";
                    tabTasks.Text = "            Restore Task List            ";
                    tabReports.Text = "            Restore Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    ShowRestoreTaskList();
                    Logger.WriteFunc("SmSqlStatusDlg::Load", "show status dlg START RESTORE");
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_RESEED)
                {
                    DisplayRestoreParameter();
                    BuildRestoreTaskList();
                    base.Text = "Reseed Status";
                    tabTasks.Text = "            Reseed Task List            ";
                    tabReports.Text = "            Reseed Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    ShowRestoreTaskList();
                    Logger.WriteFunc("SmSqlStatusDlg::Load", "show status dlg START RESEED");
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CONFIG)
                {
                    DisplayConfigParameter(m_pDBs, m_pNewSvr, m_pOldMDbs, m_pNewMDbs, m_pCfgIn);
                    base.Text = "Configuration Status";
                    tabTasks.Text = "            Configuration Task List            ";
                    tabReports.Text = "            Configuration Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    
                    ShowConfigTaskList();
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_DEL)
                {
                    DisplayDeleteCloneParameters();
                    base.Text = "Delete Clone Status";
                    
                    tabTasks.Text = "            Delete Clone Task List            ";
                    tabReports.Text = "            Delete Clone Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    
                    ShowDeleteCloneTaskList();
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE)
                {
                    #region Save the parameters in the Backup Data Structure
                    GetBackupInData();
                    DisplayBackupParameter();
                    DisplayRestoreParameter();

                    base.Text = "Database Clone Status";
                    tabTasks.Text = "            Database Clone Task List            ";
                    tabReports.Text = "            Database Clone Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;

                    

                    // A full clone shows the backup rows followed by the restore rows.
                    // DisplayBackupParameter and DisplayRestoreParameter both write to the same
                    // report.
                    ShowDBCloneTaskList();
                    #endregion "Bug: 879864-MountDir: Save CloneOut.xml & display error message if CloneOut.xml failed to save"
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY)
                {
                    DisplayRestoreParameter();

                    base.Text = "Clone Status";
                    tabTasks.Text = "            Clone Task List            ";
                    tabReports.Text = "            Clone Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    ShowCloneTaskList();
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_REPLICA_CLONE)
                {
                    GetBackupInData();
                    DisplayBackupParameter();
                    DisplayRestoreParameter();

                    base.Text = "Availability Group Clone Replica Status";
                    tabTasks.Text = "            Availability Group Clone Replica Task List            ";
                    tabReports.Text = "            Availability Group Clone Replica Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;

                    ShowDBCloneTaskList();
                }
                else if (m_nType == (uint)SMSQLOperation.SMOP_DBCLONE_SPLIT)
                {
                    DisplaySplitCloneParameters();

                    base.Text = "Split Clone Status";
                    tabTasks.Text = "            Split Clone Task List            ";
                    tabReports.Text = "            Split Clone Report            ";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;
                    ShowSplitCloneTaskList();
                }
                // Captured after all rows exist; OnText divides by this count, so before Load
                // finishes it is 0 and OnText holds the bar at 0.
                m_nTotalTasks = listTasks.Items.Count;
            }

            catch (Exception)
            { }
            catch
            { }
        }

        #endregion UI initial task list view population

        /// <summary>
        /// Builds m_pBkInfo from the dialog's fields and the selected tree nodes: options,
        /// retention, share, archive, run commands, mirror settings, one entry per database with
        /// its volumes, and transaction marks. It then counts the backup sets into m_nGroupSet and,
        /// when an availability group filter is set, turns the request into a group-level one. With
        /// no selected nodes it warns and returns without building an input.
        /// </summary>
        public void GetBackupInData()
        {
            Text("Backup Time Stamp: ");
            Text(m_wszTime);
            if (m_lstDBNodes.Count == 0)
            {
                Text("No databases are selected.");
                MessageBox.Show("No databases are selected.", SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            #region Suppress multiple allocation of backup structure
            if (m_pBkInfo != null)
            {
                // Any earlier input is dropped, so each Load builds a new object.
                m_pBkInfo = null;
            }
            #endregion

            try
            {
                m_pBkInfo = new SmSqlBackupIn();

                m_pBkInfo.wszHost = m_pDBs.wszHost;
                m_pBkInfo.wszMountSQLSvr = m_Agent.m_Data.m_strMountSvrName;

                #region MountDir: Use Drive letter option for backup
                m_pBkInfo.bUseDrvAvail = m_bUseDrvAvail;
                #endregion MountDir: Use Drive letter option for backup

                m_pBkInfo.bMountNTAuth = m_Agent.m_Data.m_bMountNTAuth;
                if (!m_pBkInfo.bMountNTAuth)
                {
                    m_pBkInfo.wszMountLogin = m_Agent.m_Data.m_strMountLogin;
                    m_pBkInfo.wszMountPasswd = m_Agent.m_Data.m_strMountPasswd;
                }
                m_pBkInfo.bVerify = m_bVerify;

                string dbccOptions = string.Empty;
                // The DBCC option string and attach flag come from shared configuration. The
                // option string is copied only when it is non-empty.
                SMSQLClientCommon.SMConfigBase.GetDBCCOptionString(ref dbccOptions, ref m_pBkInfo.bAttachDb);

                if (dbccOptions != string.Empty)
                    m_pBkInfo.wszDBCCOptions = dbccOptions;

                m_pBkInfo.wszTimeStamp = m_wszTime;
                m_pBkInfo.fKeep = m_fKeepShot;
                m_pBkInfo.bDel = m_bDel;
                m_pBkInfo.bDelExcess = m_bDelInExcess;
                m_pBkInfo.bLogBackup = m_bBackupLog;

                #region Data structure for log backup and snap info
                m_pBkInfo.bNoTruncateLog = m_bNoTruncateLog;
                m_pBkInfo.bLogBkSnapshotSIF = m_bLogBkSnapshotSIF;
                m_pBkInfo.bDelSnapshotSIF = m_bDelSIFSnapshot;
                m_pBkInfo.bDelSIFExcess = m_bDelSIFSnapshotInExcess;
                m_pBkInfo.fKeepSIFSnapshot = m_fKeepSIFSnapshot;

                #endregion Data structure for log backup and snap info

                m_pBkInfo.bLogBackupAfter = m_bLogBackupAfter;
                m_pBkInfo.bRunLiveDBCCBefore = m_bRunLiveDBCCBefore;
                m_pBkInfo.bRunLiveDBCCAfter = m_bRunLiveDBCCAfter;
                m_pBkInfo.bVerifyOnly = m_bVerifyOnly;
                m_pBkInfo.retentType = m_nRetentLevel;
                m_pBkInfo.bDelRetainUpMin = m_bDelRetainUpMin;
                #region SnapShare Management

                m_pBkInfo.nBackupToShareType = enBackupToShareOption;
                m_pBkInfo.bCopyOnlyBackup = m_bCopyOnlyBackup;
                m_pBkInfo.bCopyOnlyLogBackup = m_bCopyOnlyLogBackup;

                m_pBkInfo.bDel_InShare = m_bShDelLogs;

                
                // Count-based share retention keeps m_nShRetain backups; day-based keeps
                // m_fShRetainDays. For example, count-based with a retain of 5 gives fKeep_InShare
                // = 5.
                m_pBkInfo.bDelExcess_InShare = !m_bShDayBasedRentention;
                m_pBkInfo.fKeep_InShare = (m_pBkInfo.bDelExcess_InShare) ? m_nShRetain : m_fShRetainDays;

                #endregion




                #region Update Management Group (UMG) changes

                m_pBkInfo.bNewUtm = m_bNewUtm;
                m_pBkInfo.bUtmDays = m_bUtmDays;
                m_pBkInfo.fUtmKeep = m_fUtmKeep;

                #endregion Update Management Group (UMG) changes



                #region Bug Fix: 600941 User reported DBs not showing up
                // Convert.ToBoolean turns a nonzero registry value into true.
                m_pBkInfo.bUseRecent = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting
                                                            (SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT));
                m_pBkInfo.bUseRecentAdvanced = Convert.ToBoolean(SmSqlGuiConfig.GetClientRegistryDWordSetting
                                                        (SMSQLKeyStrings.CLIENT_KEY_BACKUP_USERECENT_ADV));
                #endregion Bug Fix: 600941 User reported DBs not showing up

                #region Archive

                #region Bug Fix:
                /**  Bug#936057: SnapManager SQL 5.1P1 allowing concurrent Backup+UTM+ Snapmirror ops **/
                m_pBkInfo.bRemoteBackup = false;
                // Remote backup starts out off with unlimited remote retention, and is then
                // overridden from ArchiveInfo when that is set.
                m_pBkInfo.bVerifyOnRemoteBackup = false;
                m_pBkInfo.remoteRetentType = EnumRemoteRetentionType.SMSQL_REMOTE_RETENTION_TYPE_INFINITY;

                if ((object)ArchiveInfo != null)
                {
                    m_pBkInfo.bRemoteBackup = ArchiveInfo.bArchive;
                    m_pBkInfo.bVerifyOnRemoteBackup = ArchiveInfo.bVerifyOnArchive;
                    m_pBkInfo.remoteRetentType = ArchiveInfo.retentionRemote;

                    /** Bug#936057: SnapManager SQL 5.1P1 allowing concurrent Backup+UTM+ Snapmirror ops **/
                    if (m_pBkInfo.bUseRecent && m_pBkInfo.bRemoteBackup && ArchiveInfo.bChangeToUniqueNaming)
                    {
                        m_pBkInfo.bUseRecent = false;
                        m_pBkInfo.bUseRecentAdvanced = false;
                    }
                }

                #endregion BugFix
                #endregion Archive

                // Limit on how many databases one job handles. The local grouping fallback divides
                // by it, so it must not be zero there.
                m_pBkInfo.nMaxDbJob = m_pDBs.nMaxDbJob;

                #region Run Command

                if (m_RunCmdPre.IsValidForRun())
                {
                    m_pBkInfo.bRunCmdPre = true;
                    m_pBkInfo.wszRunCmdHostPre = m_RunCmdPre.m_strHost;
                    m_pBkInfo.wszRunCmdPathPre = m_RunCmdPre.m_strPath;
                    m_pBkInfo.wszRunCmdArgsPre = m_RunCmdPre.m_strArgs;
                    m_pBkInfo.eRunCmdHandleErrorsPre = m_RunCmdPre.m_eHandleErrors;
                }

                if (m_RunCmdPost.IsValidForRun())
                {
                    m_pBkInfo.bRunCmd = true;
                    m_pBkInfo.wszRunCmdHost = m_RunCmdPost.m_strHost;
                    m_pBkInfo.wszRunCmdPath = m_RunCmdPost.m_strPath;
                    m_pBkInfo.wszRunCmdArgs = m_RunCmdPost.m_strArgs;
                    m_pBkInfo.eRunCmdHandleErrors = m_RunCmdPost.m_eHandleErrors;
                }
                #endregion Run Command

                #region Snapmirror for backup
                m_pBkInfo.bUpdateMirror = m_bUpdateMirror;
                m_pBkInfo.bRunVerifOnDestVolumes = m_bVerifyMirrored;
                #endregion Snapmirror for backup
                #region backup databases choice
                m_pBkInfo.cDBs = (uint)m_lstDBNodes.Count;
                if (m_pBkInfo.cDBs == 0)
                {
                    Text("No database found.\n\n");
                }
                // The first loop creates an entry for every database with federated id -1;
                // GetDetailedGroupedBackInfoStrucFromInput later overwrites it when the database
                // is found.
                m_pBkInfo.pDbIn = new SmSqlBackupDbIn[m_pBkInfo.cDBs];
                for (int i = 0; i < m_pBkInfo.cDBs; i++)
                {
                    m_pBkInfo.pDbIn[i] = new SmSqlBackupDbIn();
                    m_pBkInfo.pDbIn[i].nFederatedID = -1;
                }
                for (int i = 0; i < m_lstDBNodes.Count; i++)
                {
                    // Each node's Tag holds an SMNode whose dictionary gives the database ("DATA")
                    // and its indexes ("ITEMDATA"). The parent node's "DATA" gives the instance,
                    // which supplies the server name.
                    SmSqlDatabase pDb = ((Dictionary<object, object>)(m_lstDBNodes[i].Tag as SMNode).m_Data)["DATA"] as SmSqlDatabase;
                    SmSqlDatabases pSrvInst = ((Dictionary<object, object>)(m_lstDBNodes[i].Parent.Tag as SMNode).m_Data)["DATA"] as SmSqlDatabases;
                    ItemData pItData = ((Dictionary<object, object>)(m_lstDBNodes[i].Tag as SMNode).m_Data)["ITEMDATA"] as ItemData;
                    int nSvr = pItData.m_nServer;
                    int nDb = pItData.m_nDb;
                    int nFg = pItData.m_nFg;
                    int nObjectFg;

                    // A file group index of 255 becomes -1 in both of these branches, so the
                    // volume count test does not change the result. Any other value is passed
                    // through unchanged.
                    if ((nFg == 255) &&
                        (m_pDBs.pDbs[nSvr].pDb[nDb].cVolume > 1))
                    {
                        nObjectFg = -1;
                    }
                    else if (nFg == 255)
                    {
                        nObjectFg = -1;
                    }
                    else
                    {
                        nObjectFg = nFg;
                    }
                    m_pBkInfo.pDbIn[i].wszDbName = pDb.wszDbName;

                    m_pBkInfo.pDbIn[i].nVolCount = (int)pDb.cVolume;
                    // Copies only the volume names here; the grouping step later fills in the ids,
                    // disks and LUN types.
                    m_pBkInfo.pDbIn[i].pVolumeID = new SmVolumeInfo[m_pBkInfo.pDbIn[i].nVolCount];
                    for (int iVol = 0; iVol < m_pBkInfo.pDbIn[i].nVolCount; iVol++)
                    {
                        m_pBkInfo.pDbIn[i].pVolumeID[iVol] = new SmVolumeInfo();
                        m_pBkInfo.pDbIn[i].pVolumeID[iVol].strVolName = pDb.pVolume[iVol].strVolName;
                    }
                    #region Federated change ( preserved previous flow)
                    m_pBkInfo.pDbIn[i].wszServer = pSrvInst.wszServer;
                    #endregion
                    m_pBkInfo.pDbIn[i].nFileGroupID = nObjectFg;
                }

                #region Bug 538021: Support Transaction Marking with transaction markname and description

                m_pBkInfo.wszTLMark = string.Empty;
                m_pBkInfo.wszTLMarkDesc = string.Empty;

                // Marks are sent only with a log backup or a log backup after a full backup, and
                // only when non-empty; otherwise both stay empty.
                if (m_pBkInfo.bLogBackup || m_pBkInfo.bLogBackupAfter)
                {
                    if (!String.IsNullOrEmpty(m_wszTLMark))
                    {
                        m_pBkInfo.wszTLMark = m_wszTLMark;
                    }

                    if (!String.IsNullOrEmpty(m_wszTLMarkDesc))
                    {
                        m_pBkInfo.wszTLMarkDesc = m_wszTLMarkDesc;
                    }
                }

                #endregion Bug 538021 Support Transaction Marking with transaction markname and description

                //Volume group calculation for SAN backup.
                #region Configuring grouped backup sets 
                m_nGroupSet = 0;
                // Verify-only groups databases by shared disk id. Other backups ask the server for
                // the set count and fall back to local grouping when that request fails. The
                // counter is zeroed first because both paths only add to it.
                if (!m_bVerifyOnly)
                    GetDetailedGroupedBackInfoStrucFromInput(ref m_pBkInfo, ref m_pDBs, ref m_nGroupSet, ref m_bBackSysDb);
                else
                    GetNonRepeatedByVDiskBackInfo(ref m_pBkInfo, ref m_pDBs, ref m_nGroupSet);

                #endregion

                #endregion
                #region Populate AG Params for AG backup

                // Runs last because, when a group filter is set, it clears the per-database
                // entries built above.
                PopulateAGParamsInBackupInfo();

                #endregion 
            }
            catch (Exception)
            { }
            catch
            { }
        }

        /// <summary>
        /// Counts groups for verify-only. Every database starts its own group, except stream-based
        /// ones, which are left out. Databases sharing a disk id other than -1 with an earlier one
        /// join its group. For example, disk ids [7, 7, -1, stream] give 2 groups. It returns 0 in
        /// every case.
        /// </summary>
        private uint GetNonRepeatedByVDiskBackInfo(ref SmSqlBackupIn pBkInfo, ref SmSqlInstances pSvrs, ref int nGroup)
        {
            PropagateDetailedBackInfo(ref pBkInfo, ref pSvrs);

            //Find different VirtualDisk
            Hashtable oHash = new Hashtable();
            for (long In = 0; In < pBkInfo.cDBs; In++)
            {
                pBkInfo.pDbIn[In].bTempFlag = false;
                // Stream-based entries are marked as handled up front, so they never start or join
                // a group.
                if (pBkInfo.pDbIn[In].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                    pBkInfo.pDbIn[In].bTempFlag = true;
            }
            for (int jIn = 0; jIn < pBkInfo.cDBs; jIn++)
            {
                if (pBkInfo.pDbIn[jIn].bTempFlag == false)
                {
                    pBkInfo.pDbIn[jIn].bTempFlag = true;

                    //Add it to list
                    #region Use Hashtable instead of CMap
                    /* No Need to find out whether it is a duplicates.
                     * This is how the Hashtable guarntees the unique key */
                    oHash.Add(jIn, null);
                    #endregion Use Hashtable instead of CMap

                    // Id -1 never joins another entry; such a database forms a group of its own.
                    if (pBkInfo.pDbIn[jIn].nMultiDBsDiskID != -1)
                    {
                        for (long kIn = jIn + 1; kIn < pBkInfo.cDBs; kIn++)
                        {
                            if (pBkInfo.pDbIn[kIn].bTempFlag == false)
                            {
                                if (pBkInfo.pDbIn[kIn].nMultiDBsDiskID == pBkInfo.pDbIn[jIn].nMultiDBsDiskID)
                                {
                                    pBkInfo.pDbIn[kIn].bTempFlag = true;
                                }
                            }
                        }
                    }
                }
            }
            nGroup = oHash.Count;
            return (0);
        }

        
            

        #region Calculate Group Backup information string for init and server query
        
        /// <summary>
        /// Fills in indexes, recovery mode, disk id and dataset for each backup entry by matching
        /// the instance by server name and then the database by name, both with case-sensitive ==.
        /// An entry with no match keeps its earlier values, and a later duplicate name overwrites
        /// an earlier match.
        /// </summary>
        private void PropagateDetailedBackInfo(ref SmSqlBackupIn pBkInfo, ref SmSqlInstances pSvrs)
        {
            #region Verify taking all dbin adn corresponding instance for search
            for (long inI = 0; inI < pBkInfo.cDBs; inI++)
            {
                for (long iSvrIndex = 0; iSvrIndex < pSvrs.cInstances; iSvrIndex++)
                {
                    if (pSvrs.pDbs[iSvrIndex].wszServer == pBkInfo.pDbIn[inI].wszServer)
                    {
                        for (long iDbIndex = 0; iDbIndex < pSvrs.pDbs[iSvrIndex].cDBs; iDbIndex++)
                        {

                            #region Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario

                            if (pSvrs.pDbs[iSvrIndex].pDb[iDbIndex].wszDbName == pBkInfo.pDbIn[inI].wszDbName)
                            {
                                pBkInfo.pDbIn[inI].nSvrIndex = (int)iSvrIndex;
                                pBkInfo.pDbIn[inI].nDbIndex = (int)iDbIndex;

                                #region Bug 204227:updated restore import code for new schema.

                                pBkInfo.pDbIn[inI].bSimpleRecoveryMode = pSvrs.pDbs[iSvrIndex].pDb[iDbIndex].bSimpleRecoveryMode;

                                #endregion Bug 204227:updated restore import code for new schema.

                                pBkInfo.pDbIn[inI].nMultiDBsDiskID = pSvrs.pDbs[iSvrIndex].pDb[iDbIndex].nMultiDBsDiskID;
                                pBkInfo.pDbIn[inI].wszDataSet = pSvrs.pDbs[iSvrIndex].pDb[iDbIndex].wszDataSet;
                            }

                            #endregion Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Asks the server how the backup will be split. nGroupSet becomes the sum of cGroups over
        /// the user results, and bSysDbExists is set when the system results hold groups. When the
        /// service call throws it returns that error, and the caller then groups locally. Once the
        /// call succeeds it returns 0, even if reading the result fails.
        /// </summary>
        private uint GetBackupProgressFromServer(ref SmSqlBackupIn pBkInfo, ref SmSqlInstances pSvrs,
            ref int nGroupSet, ref bool bSysDbExists)
        {
            uint nErr = 0;
            nGroupSet = 0;
            bSysDbExists = false;
            SmSqlBackupResult oResultOut = null;
            string wszFunction = string.Empty;
            try
            {
                m_Agent.ServiceProvider.backup.GetBackupProgress(ref pBkInfo, ref pSvrs, out oResultOut);
            }
            catch (Exception exp)
            {
                SMSQLClientCommon.SMSQLErrorHandler.FormatAttributes(exp, ref nErr);
            }
            if (nErr != 0)
            {
                return nErr;
            }
            try
            {
                #region Determine systemdb existence
                #region Check sysdb existence
                SmSqlBackupAllOut userSysDbResults = oResultOut.bkSysDbResults;
                if ((userSysDbResults != null) &&
                    (userSysDbResults.cGroups > 0) &&
                    (userSysDbResults.rgGroupResult != null)
                    )
                {
                    bSysDbExists = true;
                }
                #endregion Check sysdb existence
                #endregion
                #region Count userdb count to import into tasklist
                foreach (SmSqlBackupAllOut userResults in oResultOut.lstBackupResults)
                {
                    nGroupSet += (int)userResults.cGroups;
                }
                #endregion
            }
            catch (Exception exp)
            {
                SMSQLClientCommon.SMSQLErrorHandler.FormatAttributes(exp, ref nErr);
            }
            return (0);
        }
        /// <summary>
        /// Copies federated ids, then asks the server for the set count. Only when the server
        /// request fails does it group databases locally: databases that share a volume id, or that
        /// both use MSDTC LUNs, go into one set, and stream-based ones count as system databases.
        /// Each set also adds job passes for m_nMaxDbJob splitting.
        /// </summary>
        private uint GetDetailedGroupedBackInfoStrucFromInput(ref SmSqlBackupIn pBkInfo, ref SmSqlInstances pSvrs, ref int nGroupSet, ref bool bSysDbExists)
        {
            #region Detect federated servername
            for (int i = 0; i < pBkInfo.cDBs; i++)
            {
                for (int SvrIndex = 0; SvrIndex < pSvrs.cInstances; SvrIndex++)
                {
                    if (pSvrs.pDbs[SvrIndex].wszServer == pBkInfo.pDbIn[i].wszServer)
                    {
                        for (int DbIndex = 0; DbIndex < pSvrs.pDbs[SvrIndex].cDBs; DbIndex++)
                        {
                            if (pSvrs.pDbs[SvrIndex].pDb[DbIndex].wszDbName == pBkInfo.pDbIn[i].wszDbName)
                            {
                                pBkInfo.pDbIn[i].nFederatedID = pSvrs.pDbs[SvrIndex].pDb[DbIndex].nFederatedID;
                            }
                        }
                    }
                }
            }
            #endregion

            #region use new code
            uint nErr;
            nErr = GetBackupProgressFromServer(ref pBkInfo, ref pSvrs, ref nGroupSet, ref bSysDbExists);
            // A zero result means the server's counts are used and the local grouping below is
            // skipped.
            if (nErr == 0)
            {
                return (nErr);
            }
            #region old logic replaced by server query
            //Find different sets
            Hashtable gMap = new Hashtable();
            Hashtable sysMap = new Hashtable();
            nGroupSet = 0;
            bSysDbExists = false;

            for (long iIn = 0; iIn < pBkInfo.cDBs; iIn++)
            {
                // bTempFlag true means "skip". Only healthy databases found in the tree, or
                // stream-based ones, are cleared for grouping.
                pBkInfo.pDbIn[iIn].bTempFlag = true;
                pBkInfo.pDbIn[iIn].bStreamBased = false;
            }

            string str = String.Empty;
            for (int iIn = 0; iIn < pBkInfo.cDBs; iIn++)
            {
                //find the database, get all the volume information
                for (int SvrIndex = 0; SvrIndex < pSvrs.cInstances; SvrIndex++)
                {
                    if (pSvrs.pDbs[SvrIndex].wszServer == pBkInfo.pDbIn[iIn].wszServer)
                    {
                        for (int DbIndex = 0; DbIndex < pSvrs.pDbs[SvrIndex].cDBs; DbIndex++)
                        {
                            #region Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario

                            if (pSvrs.pDbs[SvrIndex].pDb[DbIndex].wszDbName == pBkInfo.pDbIn[iIn].wszDbName)
                            {
                                if (pSvrs.pDbs[SvrIndex].pDb[DbIndex].bBad_DBs == false)
                                {
                                    pBkInfo.pDbIn[iIn].bTempFlag = false;
                                }
                                if (pSvrs.pDbs[SvrIndex].pDb[DbIndex].nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                {
                                    pBkInfo.pDbIn[iIn].bStreamBased = true;
                                }
                                if (pBkInfo.pDbIn[iIn].bStreamBased)
                                {
                                    pBkInfo.pDbIn[iIn].bTempFlag = false;
                                }
                                if (pBkInfo.pDbIn[iIn].bTempFlag == false)
                                {
                                    pBkInfo.pDbIn[iIn].nSvrIndex = (int)SvrIndex;
                                    pBkInfo.pDbIn[iIn].nDbIndex = (int)DbIndex;

                                    #region Bug 204227:updated restore import code for new schema.
                                    pBkInfo.pDbIn[iIn].bSimpleRecoveryMode = pSvrs.pDbs[SvrIndex].pDb[DbIndex].bSimpleRecoveryMode;
                                    #endregion Bug 204227:updated restore import code for new schema.

                                    pBkInfo.pDbIn[iIn].wszDataSet = pSvrs.pDbs[SvrIndex].pDb[DbIndex].wszDataSet;
                                    pBkInfo.pDbIn[iIn].nVolCount = (int)pSvrs.pDbs[SvrIndex].pDb[DbIndex].cVolume;
                                    pBkInfo.pDbIn[iIn].pVolumeID = new SmVolumeInfo[pBkInfo.pDbIn[iIn].nVolCount];
                                    for (int iVol = 0; iVol < pBkInfo.pDbIn[iIn].nVolCount; iVol++)
                                    {
                                        pBkInfo.pDbIn[iIn].pVolumeID[iVol] = new SmVolumeInfo();
                                    }
                                    for (int iVol = 0; iVol < pBkInfo.pDbIn[iIn].nVolCount; iVol++)
                                    {
                                        pBkInfo.pDbIn[iIn].pVolumeID[iVol].nVolumeID = pSvrs.pDbs[SvrIndex].pDb[DbIndex].pVolume[iVol].nVolumeID;
                                        pBkInfo.pDbIn[iIn].pVolumeID[iVol].nVolDisk = pSvrs.pDbs[SvrIndex].pDb[DbIndex].pVolume[iVol].nVolDisk;
                                        pBkInfo.pDbIn[iIn].pVolumeID[iVol].eLunType = pSvrs.pDbs[SvrIndex].pDb[DbIndex].pVolume[iVol].eLunType;
                                    }
                                    pBkInfo.pDbIn[iIn].nMultiDBsDiskID = pSvrs.pDbs[SvrIndex].pDb[DbIndex].nMultiDBsDiskID;
                                }
                                // Stops at the first database with the same name on the matching
                                // instance.
                                break;
                            }

                            #endregion Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario
                        }
                    }
                }
            }

            for (int iIn = 0; iIn < pBkInfo.cDBs; iIn++)
            {
                // Each database not yet handled starts a new set, which the recursive walk then
                // extends to every database linked to it through a shared volume.
                if (pBkInfo.pDbIn[iIn].bTempFlag == false)
                {
                    if (!pBkInfo.pDbIn[iIn].bStreamBased)
                    {
                        pBkInfo.pDbIn[iIn].bTempFlag = true;

                        List<int> setList;
                        //add this item first
                        if (gMap.ContainsKey(nGroupSet))
                        {
                            #region Bug 204413:PreserveCloneMapping.xml does not have replication check near the entries.
                            if (gMap[nGroupSet] == null)
                                setList = new List<int>();
                            else
                                setList = gMap[nGroupSet] as List<int>;

                            setList.Add(iIn);
                            gMap.Remove(nGroupSet);
                            gMap.Add(nGroupSet, setList);

                            #endregion Bug 204413:PreserveCloneMapping.xml does not have replication check near the entries

                        }
                        else
                        {
                            setList = new List<int>();
                            setList.Add(iIn);
                            gMap.Add(nGroupSet, setList);
                        }

                        List<int> pInst = gMap[nGroupSet] as List<int>;
                        GroupingBackupDatabasesRecusive(ref pBkInfo, ref pInst, iIn, ref sysMap);

                        // Ceiling of the set size over the per-job limit. For example, 5 databases
                        // with a limit of 2 give 3 jobs, so 2 extra passes are added to
                        // m_nTotalTaskLoop. A set that fits in one job adds nothing.
                        int tempCount = (gMap[nGroupSet] as List<int>).Count / pBkInfo.nMaxDbJob;
                        if (((gMap[nGroupSet] as List<int>).Count % pBkInfo.nMaxDbJob) != 0)
                            tempCount++;
                        m_nTotalTaskLoop += (tempCount - 1);
                        nGroupSet++;
                    }
                    else
                    {
                        pBkInfo.pDbIn[iIn].bTempFlag = true;
                        // Stream-based databases go into the system map, and their existence sets
                        // bSysDbExists.
                        sysMap.Add(iIn, null);
                    }
                }
            }

            if (sysMap.Count > 0)
            {
                bSysDbExists = true;
            }
            #endregion old logic replaced by server query
            #endregion

            return (0);
        }

        /// <summary>
        /// Depth-first walk from one database. Every unhandled database that shares a volume id
        /// with it, or has an MSDTC LUN when it also has one, is added to setList (or to the system
        /// list when stream-based), marked, and walked from in turn. Marking before recursing keeps
        /// Hashtable.Add from seeing a duplicate key and ends the recursion.
        /// </summary>
        private uint GroupingBackupDatabasesRecusive(ref SmSqlBackupIn pBkInfo, ref List<int> setList, int lTestIndex, ref Hashtable pSysDbList)

        {
            //Find different sets
            for (int i = 0; i < pBkInfo.cDBs; i++)
            {
                if (i == lTestIndex) continue;
                bool bExit = false;
                for (int j = 0; j < pBkInfo.pDbIn[i].nVolCount; j++)
                {
                    for (int k = 0; k < pBkInfo.pDbIn[lTestIndex].nVolCount; k++)
                    {
                        #region Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario

                        if ((pBkInfo.pDbIn[lTestIndex].pVolumeID[k].nVolumeID == pBkInfo.pDbIn[i].pVolumeID[j].nVolumeID)
                            || ((pBkInfo.pDbIn[lTestIndex].pVolumeID[k].eLunType == EnumLunType.SMVDSK_LUNTYPE_MSDTC) &&
                                (pBkInfo.pDbIn[i].pVolumeID[j].eLunType == EnumLunType.SMVDSK_LUNTYPE_MSDTC)))
                        {
                            //add this item
                            if (pBkInfo.pDbIn[i].bTempFlag == false)
                            {
                                if (!(pBkInfo.pDbIn[i].bStreamBased))
                                {
                                    setList.Add(i);
                                }
                                else
                                {
                                    pSysDbList.Add(i, null);
                                }

                                pBkInfo.pDbIn[i].bTempFlag = true;
                                //find the other related items
                                GroupingBackupDatabasesRecusive(ref pBkInfo, ref setList, i, ref pSysDbList);
                            }
                            // One shared volume is enough to link two databases, so the search
                            // over the remaining volumes stops there.
                            bExit = true;
                            break;
                        }

                        #endregion Bug 203248:MSDTC_Database is added to backup list inorder to support DTC transaction morefriendly to replication scenario
                    }
                    if (bExit)
                    {
                        break;
                    }
                }
            }

            return (0);
        }

        #endregion Calculate Group Backup information string for init and server query

        #region Backup process UI structure handler
        /// <summary>
        /// Writes the backup summary and computes m_lProgRange from the number of listed databases
        /// (index - 1) and the chosen options. For example, a full backup of 3 databases with
        /// log-after, deletion and verification over 2 sets gives (3+2+3+3+6+15)×2 = 64.
        /// Verify-only uses databases × kept × 5 + 2. It reads m_pBkInfo, so GetBackupInData must
        /// run first.
        /// </summary>
        public void DisplayBackupParameter()
        {
            Text("OVERALL JOB DESCRIPTION");
            string strOut;

            #region Output command-line syntax for this backup

            if (strCmdLet != null)
            {
            	strOut =
                String.Format(
                    "================Command-line syntax for this backup operation================\n \n {0} \n \n ",
                    strCmdLet);
            	Text(strOut);
            }
            #endregion

            #region Bug 158765: Incorrect status message displayed when tasks are completed
            // Counts listed databases from 1. File group rows do not count, and the group-filter
            // branch does not count, which leaves a base of 0.
            int index = 1;
            #endregion Bug 158765: Incorrect status message displayed when tasks are completed
            if (AGParameter != null && AGParameter.LstAGsName.Count > 0)
            {
                Text("Availability Group Level Backup Enabled.\n");
                Text("Following Availability Group selected for Backup:");
                
                int nAGIndex = 1;
                foreach (string strAGName in AGParameter.LstAGsName)
                {
                    
                    strOut = String.Format("Availability Group{0}: {1} ", nAGIndex, strAGName);
                    Text(strOut);
                    nAGIndex++;
                }
                
                Text("\n");
            }
            else
            {
                #region Display backup db and fgs selection
                if (m_bFederated)
                {
                    Text("Federated Backup enabled.\n");

                }
                for (int i = 0; i < m_lstDBNodes.Count; i++)
                {
                    if (m_bFederated)
                    {
                        // In federated mode server and name come from the backup input, which must
                        // hold as many entries as there are selected nodes.
                        strOut = String.Format("Backup Database{0}: {1} : {2}", index, m_pBkInfo.pDbIn[i].wszServer, m_pBkInfo.pDbIn[i].wszDbName);
                        Text(strOut);
                        index++;
                    }
                    else
                    {
                        ItemData pItData = ((Dictionary<object, object>)(m_lstDBNodes[i].Tag as SMNode).m_Data)["ITEMDATA"] as ItemData;
                        int nSvr = pItData.m_nServer;
                        int nDb = pItData.m_nDb;
                        int nFg = pItData.m_nFg;
                        // A row with a file group index whose group is on its own volume is listed
                        // as a file group. Otherwise the whole database is listed and counted.
                        if ((nFg != -1) &&
                            (m_pDBs.pDbs[nSvr].pDb[nDb].pFileGroup[nFg].bFGVolumed))
                        {
                            strOut = String.Format("Backup File Group: {0} : {1} : {2}",
                                m_pDBs.pDbs[nSvr].wszServer,
                                m_pDBs.pDbs[nSvr].pDb[nDb].wszDbName,
                                m_pDBs.pDbs[nSvr].pDb[nDb].pFileGroup[nFg].wszGroupName);
                            Text(strOut);
                        }
                        else
                        {
                            strOut = String.Format("Backup Database{0}: {1} : {2}", index, m_pDBs.pDbs[nSvr].wszServer,
                                m_pDBs.pDbs[nSvr].pDb[nDb].wszDbName);
                            Text(strOut);
                            index++;
                        }
                    }
                }
                #endregion
            }
            #region Bug 158765: Incorrect status message displayed when tasks are completed
            m_lProgRange = index - 1;
            #endregion Bug 158765: Incorrect status message displayed when tasks are completed
            #region Backup operation detail text output
            if (m_bVerifyOnly)//validation only
            {
                Text("Database Verification Only.");
                strOut = String.Format("Verify last {0} backups on {1}.",
                    m_fKeepShot, m_Agent.m_Data.m_strMountSvrName);
                Text(strOut);
                // For example, 2 databases verifying the last 3 backups give 2×3×5 + 2 = 32 steps.
                m_lProgRange = (index - 1) * ((int)m_fKeepShot) * 5;
                m_lProgRange += 2; // table beginning, table ending
            }
            else if (m_bBackupLog)//tlog backup
            {

                //tlog backup
                Text("\nTransaction Log backup");
                // A log backup starts from the database count plus 2, then adds one database count
                // each for deletion and verification, 1 for the SIF snapshot and 2 for SIF
                // deletion.
                m_lProgRange += 2; // table beginning, table ending
                #region Bug 538021: Support Transaction Marking with transaction markname and description
                if (!String.IsNullOrEmpty(m_wszTLMark))
                {
                    strOut = String.Format("Transaction mark: {0} ", m_wszTLMark);
                    Text(strOut);
                }

                if (!String.IsNullOrEmpty(m_wszTLMarkDesc))
                {

                    strOut = String.Format("Transaction mark description: {0} ", m_wszTLMarkDesc);
                    Text(strOut);
                }
                #endregion Bug 538021 Support Transaction Marking with transaction markname and description
                if (m_bDel)
                {
                    if (m_bDelInExcess)
                    {
                        strOut = String.Format("Delete older log backup: Yes\n\tKeep the latest {0} log backups.",
                             m_fKeepShot);
                    }
                    else
                    {
                        strOut = String.Format("Delete older log backup: Yes\n\tKeep the log backups of last {0} days.",
                             m_fKeepShot);
                    }
                    m_lProgRange += index - 1;
                }
                else
                {
                    strOut = String.Format("Delete older log backup: No");
                }
                Text(strOut);

                #region Template to truncation log

                if (m_bNoTruncateLog)
                {
                    Text("Transaction logs will be truncated after backup: No");
                }
                else
                {
                    Text("Transaction logs will be truncated after backup: Yes");
                }
                #endregion Template to truncation log

                #region verify log backups
                if (m_bVerify)
                {
                    Text("Verify log backup upon completion: Yes");
                    m_lProgRange += (index - 1);
                }
                else
                {
                    Text("Verify log backup upon completion: No");
                }
                #endregion

                if (m_bLogBkSnapshotSIF)
                {
                    Text("Create snapshot of SnapInfo drive after backup: Yes");
                    m_lProgRange += 1;
                }
                else
                {
                    Text("Create snapshot of SnapInfo drive after backup: No");
                }
                if (m_bDelSIFSnapshot)
                {
                    if (m_bDelSIFSnapshotInExcess)
                    {
                        strOut = String.Format("Delete older SnapInfo snapshots: Yes\n\tKeep {0} SnapInfo snapshots.",
                            m_fKeepSIFSnapshot);
                    }
                    else
                    {
                        strOut = String.Format("Delete older SnapInfo snapshots: Yes\n\tDelete SnapInfo snapshots older than {0}  days.",
                            m_fKeepSIFSnapshot);
                    }
                    
                    m_lProgRange += 2;
                }
                else
                {
                    strOut = String.Format("Delete older SnapInfo snapshots: No");
                }
                Text(strOut);

                if (!m_bNoTruncateLog)
                {
                    Text("Remove inactive entries from transaction log: Yes");
                }
                else
                {
                    Text("Remove inactive entries from transaction log: No");
                }
            }
            else//database backup or backup after log backup
            {

                Text("Full database backup");

                #region Bug 600941: User reported DBs not showing up
                // The advanced generic naming flag is checked before the plain one, so it wins
                // when both are set.
                if (m_pBkInfo.bUseRecentAdvanced)
                {
                    Text("Naming Convention: Generic with advanced naming convention");

                }
                else if (m_pBkInfo.bUseRecent)
                {
                    Text("Naming Convention: Generic");
                }
                else
                {
                    Text("Naming Convention: Unique");
                }
                #endregion Bug 600941: User reported DBs not showing up

                // A full backup adds 2 plus one step per database, one more per database for a log
                // backup afterwards, two per database for deletion, five for verification, and one
                // for each live DBCC pass.
                m_lProgRange += 2;
                m_lProgRange += (index - 1);
                if (m_bLogBackupAfter)
                {
                    Text("Run transaction log backup after full database backup: Yes");
                    m_lProgRange += (index - 1);

                    #region Bug 538021: Support Transaction Marking with transaction markname and description
                    if (!String.IsNullOrEmpty(m_wszTLMark))
                    {
                        strOut = String.Format("Transaction mark: {0} ", m_wszTLMark);
                        Text(strOut);
                    }

                    if (!String.IsNullOrEmpty(m_wszTLMarkDesc))
                    {

                        strOut = String.Format("Transaction mark description: {0} ", m_wszTLMarkDesc);
                        Text(strOut);
                    }
                    #endregion Bug 538021 Support Transaction Marking with transaction markname and description
                }
                else
                {
                    Text("Run transaction log backup after full database backup: No");
                }

                #region Template to truncation log
                if (m_bNoTruncateLog)
                {
                    Text("Transaction logs will be truncated after backup: No");
                }
                else
                {
                    Text("Transaction logs will be truncated after backup: Yes");
                }
                #endregion Template to truncation log

                if (m_bDel)
                {
                    if (m_bDelInExcess)
                    {
                        strOut = String.Format("Keep the latest {0} full backups.", m_fKeepShot);
                    }
                    else
                    {
                        strOut = String.Format("Keep the full backups of last {0} days.", m_fKeepShot);
                    }
                    Text(strOut);

                    #region Update Management Group (UMG) support
                    if (m_bNewUtm)
                    {
                        if (m_bUtmDays)
                        {
                            strOut = String.Format("Retain up-to-the-minute restore ability for backups created in the last {0} days.\n",
                                m_fUtmKeep);
                        }
                        else
                        {
                            strOut = String.Format("Retain up-to-the-minute restore ability for the recent {0} backups.\n",
                                m_fUtmKeep);
                        }
                        Text(strOut);

                    }
                    else
                    {
                        if (m_bDelRetainUpMin == true)
                        {
                            Text("Retain up-to-the-minute restore ability for older backups in other management groups: Yes\n");
                        }
                        else
                        {
                            Text("Retain up-to-the-minute restore ability for older backups in other management groups: No\n");
                        }
                    }
                    #endregion Update Management Group (UMG) support

                    m_lProgRange += (index - 1) * 2;
                }

                #region Display verify
                if (m_bVerify)
                {
                    strOut = String.Format("Verify snapshot after backup(run DBCC) on {0}: Yes", m_Agent.m_Data.m_strMountSvrName);
                    Text(strOut);
                    m_lProgRange += (index - 1) * 5;

                    #region SnapMirror-based verification support
                    if (m_bVerifyMirrored)
                    {
                        Text("Integrity verification will use the user selected SnapMirrored destination volumes: Yes");
                    }
                    #endregion "Bug 248477:Verify: user selected mirror destination used for verification"
                }
                #endregion

                if (m_bRunLiveDBCCBefore)
                {
                    Text("Run DBCC CHECKDB with Live Database Before Backup: Yes");
                    m_lProgRange += (index - 1);
                }
                else
                {
                    Text("Run DBCC CHECKDB with Live Database Before Backup: No");
                }
                if (m_bRunLiveDBCCAfter)
                {
                    Text("Run DBCC CHECKDB with Live Database After Backup: Yes");
                    m_lProgRange += (index - 1);
                }
                else
                {
                    Text("Run DBCC CHECKDB with Live Database After Backup: No");
                }

                //snap info backup
                Text("Create snapshot of SnapInfo drive after backup: Yes (always snapshot on full backup)");

                #region Snapinfo Retention man file is not conforming settings
                // SIF snapshot retention uses the full backup retention settings and is shown with
                // that note.
                bool bSifDelete = m_bDel;
                bool bSifDeleteExcess = m_bDelInExcess;
                float fSifKeep = m_fKeepShot;
                if (bSifDelete)
                {
                    if (bSifDeleteExcess)
                    {
                        strOut = String.Format("Delete older SnapInfo snapshots: Yes\n\tKeep {0} SnapInfo snapshots (equal to full backup retention)",
                            fSifKeep);
                    }
                    else
                    {
                        strOut = String.Format("Delete older SnapInfo snapshots: Yes\n\tDelete SnapInfo snapshots older than {0} days (equal to full backup retention).",
                            fSifKeep);
                    }
                }
                else
                {
                    strOut = String.Format("Delete older SnapInfo snapshots: No (equal to full backup retention)");
                }
                Text(strOut);

                #endregion Snapinfo Retention man file is not conforming settings
                // Every set repeats the per-database work, so the whole full-backup range is
                // multiplied by the set count.
                if (m_nGroupSet > 0)
                {
                    m_lProgRange *= m_nGroupSet;
                }
            }
            // The management group line is only shown for non-log backups. Each text at a position
            // in lvl belongs to the level at the same position in levels, and a level not in the
            // table prints nothing.
            if (!m_bBackupLog)
            {
                string[] lvl = { SMSQLKeyStrings.RETENT_TEXT_STANDARD, 
                                 SMSQLKeyStrings.RETENT_TEXT_DAILY, 
                                 SMSQLKeyStrings.RETENT_TEXT_WEEKLY, 
                                 SMSQLKeyStrings.RETENT_TEXT_ALL};
                EnumRetentionType[] levels = { EnumRetentionType.SMSQL_RETENTION_TYPE_STANDARD, 
                                                EnumRetentionType.SMSQL_RETENTION_TYPE_DAILY,
                                                EnumRetentionType.SMSQL_RETENTION_TYPE_WEEKLY,
                                                EnumRetentionType.SMSQL_RETENTION_TYPE_ALL };

                for (int i = 0; i < lvl.Length; i++)
                {
                    if (m_pBkInfo.retentType == levels[i])
                    {
                        strOut = String.Format("Backup Management Group: {0}", lvl[i]);
                        Text(strOut);
                        break;
                    }
                }
            }

            #region Display snapmirror
            if (m_bUpdateMirror)
            {
                Text("Update SnapMirror after operation: Yes");
            }
            else
            {
                Text("Update SnapMirror after operation: No");
            }
            #endregion

            #region Display run command line
            if (m_RunCmdPre.IsValidForRun())
            {
                Text("Run Command before the current operation: Yes");
            }
            else
            {
                Text("Run Command before the current operation: No");
            }

            switch (m_nType)
            {
                // A full clone leaves out the post-command line here; DisplayRestoreParameter
                // reports it from the restore input.
                case (uint)SMSQLOperation.SMOP_CLONE:
                    //do nothing
                    break;
                default:
                    #region Run Command
                    if (m_RunCmdPost.IsValidForRun())
                    {
                        Text("Run Command after the current operation: Yes");
                    }
                    else
                    {
                        Text("Run Command after the current operation: No");
                    }
                    #endregion Run Command
                    break;
            }

            #endregion

            #region MountDir: Backup process give read-only mount point directory
            if (!String.IsNullOrEmpty(m_strMountDir))
            {
                Text("Mount Point Directory: " + m_strMountDir);
            }

            #endregion MountDir: Backup process give read-only mount point directory

            #region Archive Settings
            DescribeAchivalSettings();
            #endregion Archive Settings

            Text("");
            #endregion Backup operation detail text output
        }

        /// <summary>
        /// Adds the archive settings to the report, with "&lt;error&gt;" in place of a retention
        /// name that comes back empty. A null ArchiveInfo or an exception writes an error line
        /// instead of failing the summary.
        /// </summary>
        public void DescribeAchivalSettings()
        {
            try
            {
                if (ArchiveInfo != null)
                {

                    if (ArchiveInfo.bArchive)
                    {
                        Text("Archive backups to secondary Storage: Yes");

                        String remoteRetentionType = SMSQLClientCommon.SmRetentionTypeHelper.RemoteRetentionType(ArchiveInfo.retentionRemote);
                        if (String.IsNullOrEmpty(remoteRetentionType))
                        {
                            remoteRetentionType = "<error>";
                        }
                        Text("Remote Retention type: [" + remoteRetentionType + "]");

                    }
                    else
                    {
                        Text("Archive backups to secondary Storage: No");
                    }

                    if (ArchiveInfo.bVerifyOnArchive)
                    {
                        Text("Verify archive backup on secondary storage: Yes");
                    }
                    else
                    {
                        Text("Verify archive backup on secondary storage: No");
                    }
                }
                else
                {
                    Text("Error: Archival information is null/empty");
                }
            }
            catch (Exception ex)
            {
                Text("An Error occured while displaying archival settings.");
                if ((ex != null)
                    && (!String.IsNullOrEmpty(ex.Message)))
                {
                    Text("Details:" + ex.Message);
                }
            }
            catch
            {
                Text("An Error occured while displaying archival settings.");
            }
        }
        #endregion Backup process UI structure handler

        #region Config process structure settings
        /// <summary>
        /// Stores the old and new instance trees, per-disk SIF sets, configuration input, LUN list,
        /// section flags and common configuration. Load, buttonStart_Click and
        /// ApplySnapMirrorDestinationSettings read them for a configuration run.
        /// </summary>
        public void SetConfigureStructure(SmSqlInstances pOldSvr, SmSqlInstances pNewSvr,
            SmSqlSnapInfosMultiDbPerDisk pOldMDbs,
            SmSqlSnapInfosMultiDbPerDisk pNewMDbs,
            SmSqlConfigIn pCfgIn, SmLunList pVldList, CONTROL_FILE_SECTION eSection,
            SmwCommonConfigure commConfig)
        {
            m_pDBs = pOldSvr;
            m_pNewSvr = pNewSvr;
            m_pOldMDbs = pOldMDbs;
            m_pNewMDbs = pNewMDbs;
            m_pCfgIn = pCfgIn;
            m_pVldList = pVldList;
            m_commConfig = commConfig;
            m_eSection = eSection;
        }
        #endregion Config process structure settings

        #region Backup Data structure management

        /// <summary>
        /// Stores the log-after, live DBCC, SIF snapshot and retention, and truncation options that
        /// GetBackupInData and DisplayBackupParameter read.
        /// </summary>
        public void SetBackupDataStructure2(bool bLogBackupAfter, bool bRunLiveDBCCBefore,
            bool bRunLiveDBCCAfter, bool bLogBkSnapshotSIF, float fKeepSIFSnapshot,
            bool bDelSIFSnapshot, bool bDelSIFSnapshotInExess, bool bNoTruncateLog)
        {
            m_bLogBackupAfter = bLogBackupAfter;
            m_bRunLiveDBCCBefore = bRunLiveDBCCBefore;
            m_bRunLiveDBCCAfter = bRunLiveDBCCAfter;


            m_bLogBkSnapshotSIF = bLogBkSnapshotSIF;
            m_fKeepSIFSnapshot = fKeepSIFSnapshot;
            m_bDelSIFSnapshot = bDelSIFSnapshot;
            m_bDelSIFSnapshotInExcess = bDelSIFSnapshotInExess;
            m_bNoTruncateLog = bNoTruncateLog;
        }

        public void SetBackupDataRunCmd(SMSQLClientCommon.SMSQLRunCmd runCmdPre, SMSQLClientCommon.SMSQLRunCmd runCmdPost)
        {
            m_RunCmdPre = runCmdPre;
            m_RunCmdPost = runCmdPost;
        }
        public void SetBackupDataStructure4(bool bUpdateMirror, bool bVerifyMirrored)
        {
            m_bUpdateMirror = bUpdateMirror;
            m_bVerifyMirrored = bVerifyMirrored;
        }

        #region SnapShare Management
        /// <summary>
        /// Stores the copy-only and share options and the share log retention. It returns true in
        /// every case.
        /// </summary>
        public bool SetBackupDataStructure5(bool bCopyOnlyBackup, EnumBackupToShareType nBackupToShareType,
            bool bCopyOnlyLogBackup, bool bShDelLogs,int iShRetain,float shDayRetain,bool bShDayBasedRentention)
        {
            this.m_bCopyOnlyBackup = bCopyOnlyBackup;
            this.enBackupToShareOption = nBackupToShareType;
            this.m_bCopyOnlyLogBackup = bCopyOnlyLogBackup;

            this.m_bShDelLogs = bShDelLogs;
            this.m_nShRetain = iShRetain;
            this.m_fShRetainDays = shDayRetain;
            this.m_bShDayBasedRentention = bShDayBasedRentention;
            return true;
        }
        #endregion

        #region mount point directory for read only mount
        public void SetBackupDataMountPointDir(bool bUseDrvAvail, string strMountDir)
        {
            m_bUseDrvAvail = bUseDrvAvail;
            m_strMountDir = strMountDir;
        }
        #endregion

        /// <summary>
        /// Stores the instance tree, selected nodes and the main backup options. fDel is a count or
        /// a number of days depending on bDelInExcess. It returns true in every case.
        /// </summary>
        public bool SetBackupStructure(ref SmSqlInstances pDBs, ref List<TreeNode> lstDBNodes, bool bDel, bool bDelInExcess, float fDel, bool bBackupLog, bool bVerify,
            bool bVerifyOnly, EnumRetentionType nRetentLevel, bool bNewUtm, bool bUtmDays, float fUtmKeep)
        {
            m_pDBs = pDBs;
            m_lstDBNodes = lstDBNodes;
            m_bDel = bDel;
            m_bDelInExcess = bDelInExcess;
            m_fKeepShot = fDel; //in days
            m_bBackupLog = bBackupLog;
            m_bVerify = bVerify;
            m_bVerifyOnly = bVerifyOnly;
            m_nRetentLevel = nRetentLevel;
            m_bNewUtm = bNewUtm;
            m_bUtmDays = bUtmDays;
            m_fUtmKeep = fUtmKeep;

            return true;
        }
        #endregion

        /// <summary>
        /// Fills the bar. On success it turns every running row into done and, for clone,
        /// clone-only, restore, reseed, backup and replica clone, also turns image-2 rows (skipped
        /// rows or errors) into done. With errors in federated mode it marks rows from the number
        /// of named tasks onward with image 2.
        /// </summary>
        public void SetOperationEnd(bool bErrors)
        {
            try
            {
                progressStatus.Value = progressStatus.Maximum;
                if (!bErrors)
                {
                    ChangeTaskStatus(SmTaskState.eExecuting, SmTaskState.eOk);

                    #region Bug 210049: Incorrect task status for few operations

                    if ((m_nType == (uint)SMSQLOperation.SMOP_CLONE) ||
                        (m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY) ||
                        (m_nType == (uint)SMSQLOperation.SMOP_RESTORE) ||
                        (m_nType == (uint)SMSQLOperation.SMOP_RESEED) ||
                        (m_nType == (uint)SMSQLOperation.SMOP_BACKUP) ||
                        (m_nType == (uint)SMSQLOperation.SMOP_REPLICA_CLONE))
                    {
                        ChangeTaskStatus(SmTaskState.eErr, SmTaskState.eOk);
                    }

                    #endregion Bug 210049: Incorrect task status for few operations
                }
                else if (m_bFederated)
                {
                    /* The rest steps are skipped for sqlsnap federated backup. */
                    for (int i = m_sTaskList.Count; i <= m_nTotalTasks; i++)
                    {
                        listTasks.Items[i].ImageIndex = 2;
                        listTasks.Items[i].Selected = true;
                        listTasks.Items[i].Focused = true;
                    }
                }
            }

            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Used by OnOperationEnd to move itself onto the UI thread.
        /// </summary>
        public delegate void OnOperationEndDelegate(bool bFailed, bool bPost, string strStatusMessage);
        /// <summary>
        /// Ends the run on the UI thread. With bPost it queues the call with BeginInvoke; otherwise
        /// it waits with Invoke until the UI has handled it. It then finalises the rows and bar,
        /// refreshes the server's tree nodes for the type, stops the clock, puts the button back in
        /// Close state and shows any status message.
        /// </summary>
        public void OnOperationEnd(bool bFailed, bool bPost, string strStatusMessage)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    if (bPost)
                    {
                        this.BeginInvoke(new OnOperationEndDelegate(OnOperationEnd), new object[] { bFailed, bPost, strStatusMessage });
                    }
                    else
                    {
                        this.Invoke(new OnOperationEndDelegate(OnOperationEnd), new object[] { bFailed, bPost, strStatusMessage });
                    }
                    return;
                }
                SetOperationEnd(bFailed);

                // A null node (server not registered) skips all refreshes but not the rest of the
                // ending.
                SMSQLServerNode node = SMSQLServerFactory.Get(m_Agent.m_strServer);

                switch (m_nType)
                {
                    case (uint)SMSQLOperation.SMOP_CONFIG:
                        #region Bug 520068: Exception Handling for SCOM calls
                        // Configuration sends the selected mirror destination volumes to the
                        // server before refreshing.
                        ApplySnapMirrorDestinationSettings();
                        #endregion Bug 520068: Exception Handling for SCOM calls
                        if (node != null)
                            node.m_nodeBackUp.Refresh();
                        break;
                    case (uint)SMSQLOperation.SMOP_BACKUP:
                    case (uint)SMSQLOperation.SMOP_RESTORE:
                    case (uint)SMSQLOperation.SMOP_CLONE_ONLY:
                    case (uint)SMSQLOperation.SMOP_CLONE_DEL:
                    case (uint)SMSQLOperation.SMOP_RESEED:
                        if (node != null)
                        {
                            node.m_nodeBackUp.Refresh();
                            Logger.WriteFunc("SmSqlStatusDlg::OperationComplete", "calling refresh");
                            node.m_nodeRestore.Refresh();
                        }
                        break;
                    case (uint)SMSQLOperation.SMOP_RESTORE_ONLY:
                    case (uint)SMSQLOperation.SMOP_CLONE:
                        if (node != null)
                            node.m_nodeRestore.Refresh();
                        break;
                }

                #region Bug 201068: Events Reports does not refresh post smcore mmc termination.
                // The reports node is refreshed for every type, including those with no case
                // above.
                if (node != null)
                    node.m_nodeReports.Refresh();
                #endregion Bug 201068: Events Reports does not refresh post smcore mmc termination.

                m_Clock.Stop();
                buttonCancel.Text = BUTTON_TEXT_CLOSE;

                #region Bug 152767: Message Box appears at top left corner
                // The three tests all mean "not null or empty"; an empty message shows no box.
                if ((!String.IsNullOrEmpty(strStatusMessage))
                    && (strStatusMessage != String.Empty)
                    && (strStatusMessage.Length > 0))
                {
                    MessageBox.Show(strStatusMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                #endregion Bug 152767 Message Box appears at top left corner

            }
            catch (Exception)
            {
                try
                {
                    // If anything above throws, the clock is still stopped and the button put back
                    // in Close state, so the dialog can be closed.
                    m_Clock.Stop();
                    buttonCancel.Text = BUTTON_TEXT_CLOSE;

                    #region Bug 152767: Message Box appears at top left corner
                    if ((!String.IsNullOrEmpty(strStatusMessage))
                    && (strStatusMessage != String.Empty)
                    && (strStatusMessage.Length > 0))
                    {
                        MessageBox.Show(strStatusMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    #endregion Bug 152767 Message Box appears at top left corner
                }
                catch (Exception)
                {
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Appends to strbLog the files of the database at instance l, entry j whose path changed
        /// between the old and new trees, comparing paths without regard to case. Empty paths set
        /// bInvalid. In long lists the middle rows are shortened with a notice. Both trees must
        /// have the same layout at l and j, because they are indexed in parallel.
        /// </summary>
        public static void DisplayConfiguredDatabases(ref StringBuilder strbLog, ref bool bInvalid, SmSqlInstances pOldSvr, SmSqlInstances pSvr, int l, int j)
        {
            bool bDiff = false;
            int NFiles = 0;
            int NTotalFiles = 0;
            bool bTooMuchFiles = false;
            string str = null;
            Dictionary<string, Dictionary<string, int>> dic = new Dictionary<string, Dictionary<string, int>>();

            //SQL server info
            strbLog.AppendLine(string.Empty);
            str = "Database: " + pSvr.pDbs[l].pDb[j].wszDbName;
            strbLog.AppendLine(str);

            for (int m = 0; m < pSvr.pDbs[l].pDb[j].cFGs; m++)
            {
                // The first pass counts files with a path (nMax) and all files (shown in the
                // notice), and decides which rows fall in the shortened middle.
                for (int n = 0; n < pSvr.pDbs[l].pDb[j].pFileGroup[m].cDbFiles; n++)
                {
                    //Bug-757079 fixed , added condition to check DBFile is is not null while looping in for loop.
                    if ((pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile != null) && (pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n].wszFilePath != null))
                        NFiles++;
                    NTotalFiles++;

                }
            }

            int nMax = NFiles;
            int nMaxTotal = NTotalFiles;
            NFiles = 0;

            for (int m = 0; m < pSvr.pDbs[l].pDb[j].cFGs; m++)
            {
                for (int n = 0; n < pSvr.pDbs[l].pDb[j].pFileGroup[m].cDbFiles; n++)
                {
                    if (pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile == null)
                        continue;

                    //Bug-757079 fixed, check for Null added along with empty check.
                    if (string.IsNullOrEmpty(pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n].wszFilePath) ||
                        string.IsNullOrEmpty(pOldSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n].wszFilePath))
                    {
                        bInvalid = true;
                        continue;
                    }

                    NFiles++;

                    SmSqlDbLogFile pFileOrg = pOldSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n];
                    SmSqlDbLogFile pFile = pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n];

                    if ((string.Compare(pFile.wszFilePath, pFileOrg.wszFilePath, true) != 0))
                    {
                        bDiff = true;
                        // A row is shown while fewer than 100 files have been counted or within
                        // 100 of the last one. For example, with 250 files, rows 1–99 and 151–250
                        // are shown, and 100–150 are replaced by a single notice.
                        if (NFiles < MAXDBSTOSHOW ||
                                (NFiles + MAXDBSTOSHOW > nMax))
                        {
                            str = "[" + pSvr.pDbs[l].pDb[j].pFileGroup[m].wszGroupName + "] New database file - " + (n + 1).ToString() + " : [" + pSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n].wszFilePath + "]";
                            strbLog.AppendLine(str);
                            str = "[" + pOldSvr.pDbs[l].pDb[j].pFileGroup[m].wszGroupName + "] Original database file : [" + pOldSvr.pDbs[l].pDb[j].pFileGroup[m].pDbFile[n].wszFilePath + "]";
                            strbLog.AppendLine(str);
                        }
                        else
                        {
                            if (bTooMuchFiles == false)
                            {
                                bTooMuchFiles = true;
                                strbLog.AppendLine("");
                                strbLog.AppendFormat("Databases files ({0}) are too numerous to display in this summary (see log for full detail)..\n", nMaxTotal);
                                strbLog.AppendLine("");
                            }
                        }
                    }
                }
            }

            bTooMuchFiles = false;
            NFiles = 0;
            NTotalFiles = 0;
            // Log files are handled the same way, with fresh counters. Only the new path is
            // checked for being empty, and every counted log file sets bDiff, changed or not.
            for (int n = 0; n < pSvr.pDbs[l].pDb[j].cLogFiles; n++)
            {
                if (pSvr.pDbs[l].pDb[j].pLogFile[n].wszFilePath != null)
                    NFiles++;
                NTotalFiles++;
            }

            nMax = NFiles;
            nMaxTotal = NTotalFiles;

            for (int n = 0; n < pSvr.pDbs[l].pDb[j].cLogFiles; n++)
            {
                //Bug-765809 fixed 
                if (string.IsNullOrEmpty(pSvr.pDbs[l].pDb[j].pLogFile[n].wszFilePath))//must be Null check or empty check
                {
                    bInvalid = true;
                    continue;
                }

                NFiles++;
                bDiff = true;

                SmSqlDbLogFile pFileOrg = pOldSvr.pDbs[l].pDb[j].pLogFile[n];
                SmSqlDbLogFile pFile = pSvr.pDbs[l].pDb[j].pLogFile[n];

                if ((string.Compare(pFile.wszFilePath, pFileOrg.wszFilePath, true) != 0))
                {
                    if (NFiles < MAXDBSTOSHOW ||
                            (NFiles + MAXDBSTOSHOW > nMax))
                    {
                        str = "New log file - " + (n + 1).ToString() + " : [" + pSvr.pDbs[l].pDb[j].pLogFile[n].wszFilePath + "]";
                        strbLog.AppendLine(str);
                        str = "Original log file : [" + pOldSvr.pDbs[l].pDb[j].pLogFile[n].wszFilePath + "]";
                        strbLog.AppendLine(str);

                        #region Bug 205216:Config - update system database issue
                        // A changed log file of a system database gets an extra note.
                        if (pOldSvr.pDbs[l].pDb[j].bSystemDb)
                        {
                            str = "System Database: Yes";
                            strbLog.AppendLine(str);
                        }
                        #endregion Bug 205216:Config - update system database issue
                    }
                    else
                    {
                        if (bTooMuchFiles == false)
                        {
                            bTooMuchFiles = true;
                            strbLog.AppendLine("");
                            strbLog.AppendFormat("Databases log files ({0}) are too numerous to display in this summary (see log for full detail)..\n", nMaxTotal);
                            strbLog.AppendLine("");
                        }
                    }
                }
            }

            // A blank line separates this database from the next.
            if (bDiff == true)
            {
                strbLog.AppendLine("");
            }
        }
        /// <summary>
        /// Adds the four configuration tasks to the lists and writes the configuration summary:
        /// host, time, changed default SIF directories, per-disk SIF paths and per-database SIF
        /// paths and files. It counts m_lProgRange from 1, adding a step for each change listed.
        /// The task entries are added before the null check, so the task list is still built when
        /// either tree is missing.
        /// </summary>
        void DisplayConfigParameter(SmSqlInstances pOldSvr, SmSqlInstances pSvr,
            SmSqlSnapInfosMultiDbPerDisk pOldMDbs,
            SmSqlSnapInfosMultiDbPerDisk pNewMDbs,
            SmSqlConfigIn pCfgIn)
        {
            m_sTaskList.Add(SMSQLKeyStrings.TASK_CONFIG_START_CONFIG);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_CONFIG_SETUP_SNAPINFO);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_CONFIG_MIGRATE_DB);
            m_sTaskList.Add(SMSQLKeyStrings.TASK_CONFIG_DONE);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_CONFIG_START_CONFIG);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_CONFIG_SETUP_SNAPINFO);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_CONFIG_MIGRATE_DB);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_CONFIG_DONE);
            if ((pOldSvr == null) || (pSvr == null))
                return;

            string str = default(string);
            if (pOldSvr != null)
            {
                str = "Host Name: " + pOldSvr.wszHost;
                Text(str);
            }
            if (pCfgIn != null && pCfgIn.wszTimeStamp != null)
            {
                str = "Configuration Time: " + pCfgIn.wszTimeStamp;
                Text(str);
            }

            m_lProgRange = 1;
            for (int l = 0; l < pSvr.cInstances; l++)
            {
                // An instance counts as changed when the old default is null, or when the new one
                // is set and differs without regard to case.
                if ((pOldSvr.pDbs[l].wszDefaultSIF == null) || (pSvr.pDbs[l].wszDefaultSIF != null &&
                    pSvr.pDbs[l].wszDefaultSIF.ToLower() != pOldSvr.pDbs[l].wszDefaultSIF.ToLower()))
                {
                    if (pSvr.pDbs[l].wszDefaultSIF != null)
                    {
                        str = "New default SnapInfo directory for [" + pSvr.pDbs[l].wszServer + "] : " + pSvr.pDbs[l].wszDefaultSIF;
                        Text(str);
                    }
                    else
                    {
                        Text("New default SnapInfo directory was not set.");
                    }
                    if (pOldSvr.pDbs[l].wszDefaultSIF != null)
                    {
                        str = "Original SnapInfo directory for [" + pOldSvr.pDbs[l].wszServer + "] : " + pOldSvr.pDbs[l].wszDefaultSIF;
                        Text(str);
                    }
                    else
                    {
                        Text("");
                    }
                    m_lProgRange += 1;
                }
            }

            if (pNewMDbs != null)
            {
                for (int j = 0; j < pNewMDbs.cShareDisks; j++)
                {
                    string strPath = null;
                    // An old index of -1 means a disk with no earlier SIF set. Otherwise the old
                    // path is looked up through nOldIndex, and a row is printed only when both
                    // paths exist and differ without regard to case.
                    if (pNewMDbs.pMDbSet[j].nOldIndex == -1) //new Drive
                    {
                        SMSQLConfigHelper.GetDrivePathByID(pNewMDbs.pMDbSet[j].nDisk, ref m_pVldList, ref strPath);
                        str = "New SnapInfo path for virtual disk [" + strPath + "]: " + pNewMDbs.pMDbSet[j].wszSIFPath;
                        Text(str);
                    }
                    else if ((pOldMDbs != null) && (pOldMDbs.cShareDisks > 0) &&
                        (pOldMDbs.pMDbSet[pNewMDbs.pMDbSet[j].nOldIndex].wszSIFPath != null &&
                        pNewMDbs.pMDbSet[j].wszSIFPath != null &&
                        pOldMDbs.pMDbSet[pNewMDbs.pMDbSet[j].nOldIndex].wszSIFPath.ToLower() != pNewMDbs.pMDbSet[j].wszSIFPath.ToLower()))
                    {
                        SMSQLConfigHelper.GetDrivePathByID(pNewMDbs.pMDbSet[j].nDisk, ref m_pVldList, ref strPath);
                        str = "New SnapInfo path for virtual disk [" + strPath + "]: " + pNewMDbs.pMDbSet[j].wszSIFPath;
                        Text(str);

                        str = "Old SnapInfo path for virtual disk [" + strPath + "]: " + pOldMDbs.pMDbSet[pNewMDbs.pMDbSet[j].nOldIndex].wszSIFPath;
                        Text(str);
                    }

                    // Each per-disk entry adds a step, whether or not anything was printed.
                    m_lProgRange += 1;
                }
            }


            for (int l = 0; l < pSvr.cInstances; l++)
            {
                for (int j = 0; j < pSvr.pDbs[l].cDBs; j++)
                {
                    if ((pOldSvr.pDbs[l].pDb[j].wszSIFPath == null) || (pSvr.pDbs[l].pDb[j].wszSIFPath != null &&
                        pSvr.pDbs[l].pDb[j].wszSIFPath.ToLower() != pOldSvr.pDbs[l].pDb[j].wszSIFPath.ToLower()))
                    {
                        if (pSvr.pDbs[l].pDb[j].wszSIFPath != null)
                        {
                            str = "Database [" + pSvr.pDbs[l].pDb[j].wszDbName + "] new SnapInfo path: " + pSvr.pDbs[l].pDb[j].wszSIFPath;
                            Text(str);
                            if (pOldSvr.pDbs[l].pDb[j].wszSIFPath != null)
                            {
                                str = "Database [" + pOldSvr.pDbs[l].pDb[j].wszDbName + "] Original SnapInfo path: " + pOldSvr.pDbs[l].pDb[j].wszSIFPath;
                                Text(str);
                            }
                            else
                            {
                                Text("");
                            }
                            m_lProgRange += 1;
                        }
                    }
                    // Databases marked with bTempFlag get the file summary, 3 steps and one step
                    // each for the DBCC, second DBCC and delete options. pCfgIn must not be null
                    // when such a database exists.
                    if (pSvr.pDbs[l].pDb[j].bTempFlag == true)
                    {
                        bool bInvalid = false;
                        StringBuilder strbDisplayDB = new StringBuilder(string.Empty);
                        DisplayConfiguredDatabases(ref strbDisplayDB, ref bInvalid, pOldSvr, pSvr, l, j);
                        Text(strbDisplayDB.ToString());
                        m_lProgRange += 3; // table begin, volume and table end
                        if (pCfgIn.bDBCC)
                        {
                            m_lProgRange += 1;
                        }
                        if (pCfgIn.bDBCC2)
                        {
                            m_lProgRange += 1;
                        }
                        if (pCfgIn.bDelete)
                        {
                            m_lProgRange += 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the server the destination volumes to use. For each source volume reported by the
        /// server it takes the destination the user chose when it is among that volume's
        /// destinations, and otherwise the volume's current selection. It works only for
        /// configuration sections with a user selection, and writes the result or the error to the
        /// report.
        /// </summary>
        public void ApplySnapMirrorDestinationSettings()
        {
            uint ErrorCode = 0;
            string sErrorMsg;
            try
            {
                if (m_eSection == 0)
                    return;

                Text("");

                if (((m_eSection & CONTROL_FILE_SECTION.CFS_CONFIG) == CONTROL_FILE_SECTION.CFS_CONFIG)
                    && m_commConfig != null && m_commConfig.snapMirrorList != null && m_commConfig.snapMirrorList.pSelectedSrcDestVols != null)
                {
                    try
                    {
                        // Any failure of this call ends the method with a message, before anything
                        // is sent back.
                        m_Agent.ServiceProvider.verify.GetFlexCloneDestVolumes(out m_snapMirrorVolumeList, null, true, true);
                    }
                    catch (FaultException<SmException> fex)
                    {
                        SmException ex = fex.Detail;
                        ErrorCode = ex.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException)
                    {
                        ErrorCode = 1;
                    }
                    catch (Exception)
                    {
                        ErrorCode = 1;
                    }

                    if (ErrorCode != 0)
                    {
                        Text("Failed to get SnapMirror volumes.");
                        return;
                    }

                    if (m_snapMirrorVolumeList == null || m_snapMirrorVolumeList.Length == 0)
                    {
                        Text("There is no SnapMirrored volumes.");
                        return;
                    }

                    SmSqlSnapMirrorVolume pSMVols = null;
                    List<SMFW.SmwSrcDestVolume> desVolumeList = new List<SMFW.SmwSrcDestVolume>();
                    try
                    {
                        for (int iVol = 0; iVol < m_snapMirrorVolumeList.Length; iVol++)
                        {
                            pSMVols = m_snapMirrorVolumeList[iVol];
                            if (pSMVols != null && pSMVols.SourceFilerVolName != null &&
                                pSMVols.SourceFilerVolName.strFilerName != null &&
                                pSMVols.SourceFilerVolName.strVolName != null)
                            {
                                bool bWrited = false;
                                foreach (SMFW.SmwSrcDestVolume destVolume in m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                                {
                                    // Source filer and volume are compared without regard to case.
                                    // The first selection whose source matches ends the search,
                                    // even if none of its destinations match.
                                    if (destVolume.strSrcFiler != null &&
                                        destVolume.strSrcVolume != null &&
                                    pSMVols.SourceFilerVolName.strFilerName.ToLower() == destVolume.strSrcFiler.ToLower() &&
                                    pSMVols.SourceFilerVolName.strVolName.ToLower() == destVolume.strSrcVolume.ToLower())
                                    {
                                        for (int iDost = 0; iDost < pSMVols.DestVolumeList.Count; iDost++)
                                        {
                                            if (pSMVols.DestVolumeList[iDost].strFilerName.ToLower() == destVolume.strDestFiler.ToLower() &&
                                            pSMVols.DestVolumeList[iDost].strVolName.ToLower() == destVolume.strDestVolume.ToLower())
                                            {
                                                SMFW.SmwSrcDestVolume pCurDestVol = new SMFW.SmwSrcDestVolume();
                                                pCurDestVol.strSrcFiler = pSMVols.SourceFilerVolName.strFilerName;
                                                pCurDestVol.strSrcVolume = pSMVols.SourceFilerVolName.strVolName;
                                                pCurDestVol.strDestFiler = pSMVols.DestVolumeList[iDost].strFilerName;
                                                pCurDestVol.strDestVolume = pSMVols.DestVolumeList[iDost].strVolName;
                                                pCurDestVol.eSnapMirrorState = pSMVols.DestVolumeList[iDost].eSnapMirrorState;
                                                pCurDestVol.eFlexCloneState = pSMVols.DestVolumeList[iDost].eFlexCloneState;
                                                pCurDestVol.cFlexCloneDestVolumeCount = pSMVols.DestVolumeList.Count;
                                                desVolumeList.Add(pCurDestVol);
                                                bWrited = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }

                                // Volumes without a matching user choice keep their current
                                // destination, so the list sent back covers every valid source
                                // volume.
                                if (!bWrited)
                                {
                                    SMFW.SmwSrcDestVolume pCurDestVol = new SMFW.SmwSrcDestVolume();
                                    pCurDestVol.strSrcFiler = pSMVols.SourceFilerVolName.strFilerName;
                                    pCurDestVol.strSrcVolume = pSMVols.SourceFilerVolName.strVolName;
                                    pCurDestVol.strDestFiler = pSMVols.SelectedDestVolName.strFilerName;
                                    pCurDestVol.strDestVolume = pSMVols.SelectedDestVolName.strVolName;
                                    pCurDestVol.eSnapMirrorState = pSMVols.SelectedDestVolName.eSnapMirrorState;
                                    pCurDestVol.eFlexCloneState = pSMVols.SelectedDestVolName.eFlexCloneState;
                                    pCurDestVol.cFlexCloneDestVolumeCount = pSMVols.DestVolumeList.Count;
                                    desVolumeList.Add(pCurDestVol);
                                }
                            }
                        }
                    }

                    catch (Exception exp)
                    {
                        ErrorCode = 1;
                        sErrorMsg = "Failed to construct selected destisnation volumes. Details: " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp);
                    }
                    // The message from a failed build is overwritten here. Only the set call's
                    // result decides the final message.
                    sErrorMsg = string.Empty;
                    try
                    {
                        // Sends the whole list to the server for this agent's server.
                        m_Agent.ServiceProvider.verify.SetNewSelectedDestVolumes(desVolumeList.ToArray(), m_Agent.m_strServer);
                    }
                    catch (FaultException<SmException> fex)
                    {
                        SmException ex = fex.Detail;
                        ErrorCode = ex.ErrorCode;
                        sErrorMsg = String.Format("Failed to set selected destisnation volumes. Error code: 0x{0:x4}", ErrorCode);
                    }
                    catch (System.ServiceModel.FaultException faultEx)
                    {
                        ErrorCode = 1;
                        sErrorMsg = ("Failed to set selected destisnation volumes. Details: " + SMSQLClientCommon.SMSQLErrorHandler.Format(faultEx));
                    }
                    catch (Exception exp)
                    {
                        ErrorCode = 1;
                        sErrorMsg = ("Failed to set selected destisnation volumes. Details: " + SMSQLClientCommon.SMSQLErrorHandler.Format(exp));
                    }

                    if (ErrorCode == 0)
                    {
                        sErrorMsg = "Imported selected destination volumes have been set successfully.";
                    }
                    Text(sErrorMsg);
                }
            }

                #region Bug 250523:Verify SM_CORE_USAGE for Config operations
            catch (Exception exp)
            {
                ErrorCode = 1;
                sErrorMsg = "An error occurred while applying the selected SnapMirrored destination volumes." +
                            "\nDetails :" + exp.Message;
                Text(sErrorMsg);
            }
                #endregion
        }

        #region Restore Data structure
        /// <summary>
        /// Adds one row for each restore entry, numbered from "Task 1", with ids from m_ulTaskList.
        /// Used by restore, reseed and clone-only.
        /// </summary>
        private void ShowRestoreTaskList()
        {
            int idx = 0;
            for (int i = 0; i < m_sTaskList.Count; i++)
            {
                ListViewItem item = new ListViewItem("", 3);

                listTasks.Items.Insert(idx, item);
                item.Tag = m_ulTaskList[i];

                #region Task name modification

                item.SubItems.Add("Task " + (i + 1).ToString() + " : " + m_sTaskList[i]);

                #endregion

                idx++;
            }
        }
        /// <summary>
        /// Appends restore rows after the backup rows for a full clone. It starts at list entry
        /// nOffSet and row nListOffSet and labels each row with its list index. For example, after
        /// 9 backup entries the restore rows read "Task 9", "Task 10" and so on. Errors are
        /// swallowed.
        /// </summary>
        private void ShowRestoreTaskList(int nOffSet, int nListOffSet)
        {
            try
            {
                int idx = nListOffSet;
                for (int i = nOffSet; i < m_sTaskList.Count; i++)
                {
                    ListViewItem item = new ListViewItem("", 3);

                    listTasks.Items.Insert(idx, item);
                    item.Tag = m_ulTaskList[i];

                    #region Task name modification

                    int iTask = (i);
                    item.SubItems.Add("Task " + iTask.ToString() + " : " + m_sTaskList[i]);
                    #endregion


                    idx++;
                }
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Adds the restore tasks to both lists; the labels change with the type but the ids do
        /// not. A mount-only run has prepare, get SIF, verify snapshot and done. Otherwise verify
        /// dataset, snapshot, log backup and DBCC verify are added depending on the options,
        /// followed by the snap restore task. m_pRestoreIn must be set before this runs.
        /// </summary>
        private void BuildRestoreTaskList()
        {

            if (m_nType == (uint)SMSQLOperation.SMOP_CLONE || m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY)
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_CLONE_PREPARE);
            }
            else if (m_nType == (uint)SMSQLOperation.SMOP_RESEED)
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_RESEED_PREPARE);
            }
            else
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_PREPARE);
            }

            // Clone, reseed and restore all share this prepare id, so SetCurrentTaskStep matches
            // it for any of them.
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_PREPARE);



            #region Bug 224259:Need to apply time out on Restore and take care in future for other operation as well.
            m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_GET_SNAPINFO);
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_GET_SNAPINFO);
            #endregion Bug 224259:Need to apply time out on Restore and take care in future for other operation as well.

            if (!m_pRestoreIn.bMountOnly)
            {
                // Dataset verification is left out for stream-based restores and for
                // writable-snapshot mounts.
                if (!m_pRestoreIn.bStreamBased &&
                    !m_pRestoreIn.bMountDB)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_VERIFY_DATASET);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_VERIFY_DATASET);
                }

                if (!m_pRestoreIn.bMountDB)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_SNAPSHOT_LOG_DB);
                    m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_SNAPSHOT_LOG_DB);

                    if (!m_pRestoreIn.bNoLogBackup)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_BACKUP_LOGS);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_BACKUP_LOGS);
                    }

                    if (m_pRestoreIn.bVerify)
                    {
                        m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_VERIFY_SNAPSHOTDB);
                        m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_VERIFY_SNAPSHOTDB);
                    }
                }

                // Only a full clone uses the clone name here; clone-only uses the restore name
                // with the same id.
                if (m_nType == (uint)SMSQLOperation.SMOP_CLONE)
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_CLONE_SNAPRESTORE_DB_LOG);
                }
                else
                {
                    m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_SNAPRESTORE_DB_LOG);
                }
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_SNAPRESTORE_DB_LOG);

            }
            else
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_VERIFY_SNAPSHOTDB);
                m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_VERIFY_SNAPSHOTDB);
            }

            if (m_nType == (uint)SMSQLOperation.SMOP_CLONE || m_nType == (uint)SMSQLOperation.SMOP_CLONE_ONLY)
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_CLONE_DONE);
            }
            else if (m_nType == (uint)SMSQLOperation.SMOP_RESEED)
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_RESEED_DONE);
            }
            else
            {
                m_sTaskList.Add(SMSQLKeyStrings.TASK_RESTORE_DONE);
            }
            // The done id is the restore done id for every type, which lets SetCurrentTaskStep
            // jump to the end.
            m_ulTaskList.Add(SMSQLKeyStrings.TASKID_RESTORE_DONE);
        }

        public void SetRestoreStructure(ref SmSqlDataSetDatabases pRestoreDbSet, SmSqlRestoreDbIn pRestoreIn)
        {
            m_pRestoreDbSet = pRestoreDbSet;
            m_pRestoreIn = pRestoreIn;
        }
        public void SetCloneRestoreStructure(SmSqlRestoreDbIn pRestoreIn)
        {
            m_pRestoreIn = pRestoreIn;
        }

        /// <summary>
        /// Writes the target database name. For a restore by virtual disk the label changes to
        /// "original database name(s)" when the set has entries, or to "new database destination
        /// name(s)" as soon as one new name differs from its original without regard to case. With
        /// no new name nothing is written.
        /// </summary>
        private void NotifyDestinationDbName(SmSqlRestoreDbIn pRestoreIn, SmSqlDataSetDatabases pRestoreDbSet)
        {
            if ((pRestoreIn == null || pRestoreIn.wszNewDbName == null))
            {
                return;
            }

            string strTemp = pRestoreIn.wszNewDbName;
            if (pRestoreIn.bByVdisk && pRestoreDbSet != null)
            {
                // The set is found through the chosen file group and full backup indexes, so both
                // must be valid for pRestoreDbSet.
                SmSqlDataSetByVdisk stValue = (pRestoreDbSet).pFGSet[pRestoreIn.nFileGroupIndex].pFullSet[pRestoreIn.nFullBkIndex].pByVdiskSet;

                if (stValue != null && (stValue.cByVdiskDbs > 0))
                {
                    strTemp = "original database name(s)";
                }

                //This is database by database info
                for (int iIndex = 0; (stValue != null) && (iIndex < stValue.cByVdiskDbs); iIndex++)
                {
                    if (string.Compare(stValue.ppwszNewDbName[iIndex], stValue.ppwszDbName[iIndex], true) != 0)
                    {
                        strTemp = "new database destination name(s)";
                        break;
                    }
                }

            }

            Text(string.Format("Restore as Database: {0}", strTemp));
        }
        /// <summary>
        /// Writes the target server in the same way as NotifyDestinationDbName, comparing each new
        /// instance with its original without regard to case.
        /// </summary>
        private void NotifyDestinationServer(SmSqlRestoreDbIn pRestoreIn, SmSqlDataSetDatabases pRestoreDbSet)
        {
            if (pRestoreIn == null || pRestoreIn.wszNewServer == null)
            {
                return;
            }

            string strTemp = pRestoreIn.wszNewServer;
            if (pRestoreIn.bByVdisk && pRestoreDbSet != null)
            {
                SmSqlDataSetByVdisk stValue = (pRestoreDbSet).pFGSet[pRestoreIn.nFileGroupIndex].pFullSet[pRestoreIn.nFullBkIndex].pByVdiskSet;

                if (stValue != null && (stValue.cByVdiskDbs > 0))
                {
                    strTemp = "original SQL Server(s)";
                }

                //This is database by database info
                for (int iIndex = 0; (stValue != null) && (iIndex < stValue.cByVdiskDbs); iIndex++)
                {
                    if (string.Compare(stValue.ppwszNewInstance[iIndex], stValue.ppwszInstance[iIndex], true) != 0)
                    {
                        strTemp = "new SQL Server destination(s)";
                        break;
                    }
                }
            }

            Text(string.Format("Restore to Server: {0}", strTemp));
        }
        /// <summary>
        /// Writes the restore summary and adds to m_lProgRange. Clone types get a short block of
        /// mount and clone options. Other types get the host, targets, backup set, per-database
        /// recovery and logs (by virtual disk) or recovery, point-in-time and mark (otherwise),
        /// followed by DBCC, mount, log backup and command options. A null restore input writes
        /// nothing, and any exception ends the summary early.
        /// </summary>
        private void DisplayRestoreParameter()
        {
            try
            {
                if (m_pRestoreIn == null)
                    return;

                switch (m_nType)
                {

                    case (uint)SMSQLOperation.SMOP_CLONE:
                    case (uint)SMSQLOperation.SMOP_CLONE_ONLY:
                        if (m_pRestoreIn.bMountDB)
                        {
                            Text("Restore to alternate location using writable snapshot: Yes");

                            if (m_pRestoreIn.bRunVerifOnDestVolumes)
                            {
                                Text("Clone on available SnapMirror destination volume: Yes");
                            }
                            else
                            {
                                Text("Clone on available SnapMirror destination volume: No");
                            }

                            if (m_pRestoreIn.bChangeClonePath)
                            {
                                Text("Change clone database paths based on new database name: Yes");
                            }
                            else
                            {
                                Text("Change clone database paths based on new database name: No");
                            }

                            if (m_pRestoreIn.bUseDrvAvail)
                            {
                                Text("Use drive letter to mount snapshot: Yes");
                            }
                            else
                            {
                                Text("Use drive letter to mount snapshot: No");
                            }

                            //MountDir: clone default mount point alt to writable thru UI
                            if (!String.IsNullOrEmpty(m_pRestoreIn.wszMountDir))
                            {
                                Text("Mount Point Directory: " + m_pRestoreIn.wszMountDir);
                            }

                            if (m_pRestoreIn.bCloneResync)
                            {
                                Text("Refresh cloned database: Yes");
                                //Terminate connection to clone
                                #region Terminate the existing clone database connection
                                if (m_pRestoreIn.bTerminateConnection)
                                {
                                    Text("Terminate all connections to clone database: Yes");
                                }
                                else
                                {
                                    Text("Terminate all connections to clone database: No");
                                }
                                #endregion
                            }
                            else
                            {
                                Text("Create database clone: Yes");
                            }
                        }
                        else
                        {
                            // clone only operation does not create temporary clone, hence fix in display info, as it is confusing.
                            Text("Restore to alternate location using writable snapshot: No");
                        }

                        if ((m_pRestoreIn.bRunCmd)
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdPath))
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdHost)))
                        {
                            Text("Run Command after the current operation: Yes");
                        }
                        else
                        {
                            Text("Run Command after the current operation: No");
                        }
                        break;
                    default:
                        Text("OVERALL JOB DESCRIPTION");
                        #region (UI) - Restore Metalun unmanaged archived dump
                        if (m_pRestoreIn.bArchiveOnly)
                        {
                            Text("** RESTORE FROM UNMANAGED MEDIA (ARCHIVED) **");
                        }
                        #endregion (UI) - Restore Metalun unmanaged archived dump

                        #region (UI) - Restore From Remote Backup
                        if (m_pRestoreIn.bUseRemoteBackup)
                        {
                            Text("** RESTORE FROM REMOTE BACKUP**");

                            Text("\nThe archived backup will be used for restore.");

                            if (m_pRestoreIn.bNoLocalAccessToRemoteBackup == true)
                            {
                                Text("Restore server does not have access to archived backup storage: Yes");

                                string proxyServerName = string.Empty;
                                if (!String.IsNullOrEmpty(m_pRestoreIn.wszProxyServer))
                                {
                                    proxyServerName = m_pRestoreIn.wszProxyServer;
                                }
                                Text("Proxy Server to be used for access to secondary storage:"
                                    + proxyServerName);
                            }
                            else
                            {
                                Text("Restore server does not have access to archived backup storage: No");
                            }

                        }
                        #endregion (UI) - Restore From Remote Backup

                        #region (UI) Restore settings of server and backup folder
                        string strOut =
                            string.Format("Restore Host: {0}", m_pRestoreIn.wszOldHost);

                        Text(strOut);

                        if (m_pRestoreIn.wszNewDbName != null)
                        {
                            NotifyDestinationDbName(m_pRestoreIn, m_pRestoreDbSet);
                        }

                        if (m_pRestoreIn.wszNewServer != null)
                        {
                            NotifyDestinationServer(m_pRestoreIn, m_pRestoreDbSet);
                        }


                        if (m_pRestoreIn.wszTimeStamp != null)
                        {
                            strOut =
                                string.Format("Restore Time Stamp: {0}",
                                m_pRestoreIn.wszTimeStamp.Substring(1));
                            Text(strOut);
                        }
                        // FG info
                        if (m_pRestoreIn.wszFGName != null && m_pRestoreIn.wszFGName.CompareTo("") == 0)
                        {
                            strOut = "Restore filegroup: all";
                        }
                        else
                        {
                            strOut = string.Format("Restore to filegroup: {0}",
                                m_pRestoreIn.wszFGName);
                        }
                        Text(strOut);

                        // Indexes of -1 mean no backup set was chosen, and the set line is left
                        // out.
                        if (m_pRestoreIn.nFileGroupIndex >= 0 && m_pRestoreIn.nFullBkIndex >= 0)
                        {
                            strOut = String.Format("Restore Backup Set: {0}",
                                m_pRestoreDbSet.pFGSet[m_pRestoreIn.nFileGroupIndex].pFullSet[m_pRestoreIn.nFullBkIndex].wszTimeStamp.Substring(1));
                            Text(strOut);
                        }
                        #endregion (UI) Restore settings of server and backup folder

                        #region By vdisk or database(s)
                        if (m_pRestoreIn.bByVdisk)
                        {
                            // A restore by virtual disk adds 4 steps, 4 more per database in the
                            // set and 1 per database whose log set is found.
                            m_lProgRange += 4;

                            Text("Multiple Database Sharing Single Virtual Disk");
                            SmSqlRestoreLogByVdisk oLogByVdisk = m_pRestoreIn.pLogByVDisk;
                            SmSqlDataSetByVdiskLogs oRestoreLogSet =
                                m_pRestoreDbSet.pLogsByVdisk;


                            SmSqlDataSetByVdisk stValue =
                                (m_pRestoreDbSet).pFGSet[m_pRestoreIn.nFileGroupIndex].pFullSet[m_pRestoreIn.nFullBkIndex].pByVdiskSet;

                            if (stValue != null)
                            {
                                Text("");
                                for (int iIndex = 0; iIndex < stValue.cByVdiskDbs; iIndex++)
                                {
                                    strOut =
                                        string.Format("Restore Database{0}: {1} : {2}",
                                        iIndex + 1, stValue.ppwszDbName[iIndex],
                                        stValue.ppwszInstance[iIndex]);
                                    Text(strOut);
                                    m_lProgRange += 4;

                                    // Databases marked unselected print their status, skip the
                                    // rest and add no log steps. Without a selection array every
                                    // database is shown in full.
                                    if (stValue.pbSelected != null && stValue.pbSelected.Length > iIndex)
                                    {
                                        if (stValue.pbSelected[iIndex])
                                        {
                                            Text("Selected for Restore: Yes");
                                        }
                                        else
                                        {
                                            Text("Selected for Restore: No");
                                            Text("");
                                            continue;
                                        }
                                    }

                                    if (string.Compare(stValue.ppwszNewInstance[iIndex], stValue.ppwszInstance[iIndex], true) != 0)
                                    {
                                        strOut = string.Format("Restore to Server: {0}",
                                            stValue.ppwszNewInstance[iIndex]);
                                        Text(strOut);
                                    }
                                    if (string.Compare(stValue.ppwszNewDbName[iIndex], stValue.ppwszDbName[iIndex], true) != 0)
                                    {
                                        strOut = string.Format("Restore as Database: {0}",
                                            stValue.ppwszNewDbName[iIndex]);
                                        Text(strOut);
                                    }

                                    if (!String.IsNullOrEmpty(m_pRestoreIn.wszStandbyFile))
                                    {
                                        Text("Leave available for further recovery with read-only access: Yes");
                                    }
                                    else
                                    {
                                        // A standby file means read-only further recovery.
                                        // Otherwise each database's own recovery flag decides the
                                        // line.
                                        if (stValue.pbRecovery[iIndex] == true)
                                        {
                                            Text("Leave database recovered: Yes");
                                        }
                                        else
                                        {
                                            Text("Leave available for further recovery (no read access): Yes");
                                        }
                                    }

                                    if (oLogByVdisk == null)
                                    {
                                        Text("No log backup info.");
                                    }
                                    else
                                    {
                                        if (oRestoreLogSet == null)
                                        {
                                            Text("Total Logs Applied = 0");
                                        }
                                        else
                                        {
                                            // Log set indexes of -1 mean no logs for this
                                            // database. Otherwise the database's log set is found
                                            // through the instance and database indexes in its log
                                            // entry.
                                            if (oLogByVdisk.pOneLog[iIndex].nLogSetInstanceIndex != -1 &&
                                                oLogByVdisk.pOneLog[iIndex].nLogSetDbIndex != -1)
                                            {
                                                SmSqlDataSetByVdiskLogDb oDbLogSet =
                                                    oRestoreLogSet.pByVInstanceSet[oLogByVdisk.pOneLog[iIndex].nLogSetInstanceIndex].
                                                    pByVDbSet[oLogByVdisk.pOneLog[iIndex].nLogSetDbIndex];

                                                if (oLogByVdisk.pOneLog[iIndex].bPointInTime)
                                                {
                                                    DateTime stTime = DateTime.FromOADate(oLogByVdisk.pOneLog[iIndex].dblPointInTime);
                                                    Text(string.Format("Restore to point-in-time: {0}", stTime));
                                                }

                                                if (oLogByVdisk.pOneLog[iIndex].bUseRestoreToMark)
                                                {
                                                    strOut =
                                                    string.Format("Restore to mark: {0} at {1}. \nRestore before mark: {2}"
                                                    , oLogByVdisk.pOneLog[iIndex].wszMarkName
                                                    , oLogByVdisk.pOneLog[iIndex].wszMarkTime
                                                    , (oLogByVdisk.pOneLog[iIndex].bRestoreBeforeMark ? "Yes" : "No"));
                                                    Text(strOut);
                                                }

                                                if (oDbLogSet == null)
                                                {
                                                    Text("Total Logs Applied = 0");
                                                    continue;
                                                }
                                                else
                                                {
                                                    // Applied count and the logs still available from
                                                    // the start index. For example, 10 logs starting at
                                                    // index 3 give "Available Logs = 7".
                                                    strOut =
                                                    String.Format("Total Logs Applied = {0}; Available Logs = {1}",
                                                    oLogByVdisk.pOneLog[iIndex].nLogByVDiskCount,
                                                    oDbLogSet.cLogs - oLogByVdisk.pOneLog[iIndex].nLogByVDiskStartIndex);
                                                    Text(strOut);
                                                }

                                                int nShowLogs = 0;
                                                // Lists the applied logs by time stamp, from the
                                                // start index for the applied count, numbered from
                                                // 1.
                                                for (int iLog = oLogByVdisk.pOneLog[iIndex].nLogByVDiskStartIndex;
                                                    iLog < (oLogByVdisk.pOneLog[iIndex].nLogByVDiskCount +
                                                    oLogByVdisk.pOneLog[iIndex].nLogByVDiskStartIndex); iLog++)
                                                {
                                                    strOut = String.Format("   Log - {0} : {1}",
                                                        nShowLogs + 1, oDbLogSet.pByVLogSet[iLog].wszTimeStamp);
                                                    Text(strOut);
                                                    nShowLogs++;
                                                }
                                                m_lProgRange += 1;
                                            }
                                            else
                                            {
                                                Text("Total Logs Applied = 0");
                                            }
                                            Text("");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A normal restore adds 8 steps, plus 1 each for point-in-time and
                            // mark, 5 for DBCC and 3 for a writable-snapshot mount.
                            m_lProgRange += 8;

                            if (String.IsNullOrEmpty(m_pRestoreIn.wszStandbyFile))
                            {
                                if (m_pRestoreIn.bRecovery)
                                {
                                    Text("Leave database recovered: Yes");
                                }
                                else
                                {
                                    Text("Leave available for further recovery (no read access): Yes");
                                }
                            }
                            else
                            {
                                Text("Leave available for further recovery with read access: Yes");
                            }

                            if (m_pRestoreIn.bPointInTime)
                            {
                                strOut =
String.Format("Restore to Point-In-Time: {0}", m_pRestoreIn.wszPointInTime);
                                Text(strOut);
                                m_lProgRange += 1;
                            }
                            else
                            {
                                Text("Restore to Point-In-Time: No");
                            }

                            if (m_pRestoreIn.bUseRestoreToMark)
                            {
                                strOut =
                                String.Format("Restore to mark: {0} at {1}. \nRestore before mark: {2}"
                                , m_pRestoreIn.wszMarkName
                                , m_pRestoreIn.wszMarkTime
                                , (m_pRestoreIn.bRestoreBeforeMark ? "Yes" : "No"));
                                Text(strOut);
                                m_lProgRange += 1;
                            }
                            else
                            {
                                Text("Restore to mark: No");
                            }
                        }
                        #endregion

                        if (m_pRestoreIn.bStreamBased)
                        {
                            Text("Stream-based backup restore: Yes");
                        }
                        else
                        {
                            Text("Stream-based backup restore: No");
                        }

                        if (m_pRestoreIn.bKeepReplication)
                        {
                            Text("Keep Replication: Yes");
                        }
                        else
                        {
                            Text("Keep Replication: No");
                        }

                        #region Integrity check on restore snapshot
                        if (m_pRestoreIn.bVerify)
                        {
                            Text("Run DBCC CHECKDB: Yes");

                            if (m_pRestoreIn.wszMountSQLSvr != null)
                            {
                                strOut = String.Format("Verification Server: {0}",
                                    m_pRestoreIn.wszMountSQLSvr);
                                Text(strOut);
                            }
                            m_lProgRange += 5;
                        }
                        else
                        {
                            Text("Run DBCC CHECKDB: No");
                        }
                        #endregion

                        #region Mount database for restore
                        if (m_pRestoreIn.bMountDB)
                        {
                            Text("Restore to alternate location using writable snapshot: Yes");
                            m_lProgRange += 3;
                        }
                        else
                        {
                            Text("Restore to alternate location using writable snapshot: No");
                        }

                        if (m_pRestoreIn.bMountOnly)
                        {
                            Text("Mount Snapshot & Attach DB");
                            if (m_pRestoreIn.bAttachDb)
                            {
                                Text("\tLeave database attached after DBCC: Yes");
                            }
                            else
                            {
                                Text("\tLeave database attached after DBCC: No");
                            }
                        }

                        #endregion

                        #region Log Backup Before Restore
                        // The log backup line is "No" when turned off, "Yes" only when neither
                        // mount option is set, and "N/A" otherwise, with a warning for
                        // writable-snapshot mounts.
                        bool bLogBackBeforeRestore = false;
                        if (m_pRestoreIn.bNoLogBackup)
                        {
                            Text("Create transaction log backup before restore: No");
                        }
                        else if (!m_pRestoreIn.bMountOnly && !m_pRestoreIn.bMountDB)
                        {
                            Text("Create transaction log backup before restore: Yes");
                            bLogBackBeforeRestore = true;
                        }
                        else
                        {
                            Text("Create transaction log backup before restore: N/A");

                            if (m_pRestoreIn.bMountDB)
                            {
                                Text("\nWARNING: SnapManager does not create transaction log backup before the restore for \"restore to alternate location using writable snapshot\".");
                                Text("Create a transaction log backup before this operation if you want to restore a database to its most recent state.\n");
                            }
                        }

                        if (m_pRestoreIn.bLogBackFailAbort)
                        {
                            Text("Abort restore if transaction log backup before restore fails: Yes");
                        }
                        else
                        {
                            Text("Abort restore if transaction log backup before restore fails: No");
                        }

                        #region Add run cmd displaying part
                        // A command counts as set only when its flag is on and both path and host
                        // are non-empty.
                        if ((m_pRestoreIn.bRunCmdPre)
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdPathPre))
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdHostPre)))
                        {
                            Text("Run Command before the current operation: Yes");
                        }
                        else
                        {
                            Text("Run Command before the current operation: No");
                        }

                        if ((m_pRestoreIn.bRunCmd)
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdPath))
                           && (!String.IsNullOrEmpty(m_pRestoreIn.wszRunCmdHost)))
                        {
                            Text("Run Command after the current operation: Yes");
                        }
                        else
                        {
                            Text("Run Command after the current operation: No");
                        }
                        #endregion Add run cmd displaying part

                        #endregion
                        break;
                }

                // Applies to every type: a standby or undo file path is printed at the end of the
                // summary.
                if (!String.IsNullOrEmpty(m_pRestoreIn.wszStandbyFile))
                {
                    Text("Standby or Undo file path: " + m_pRestoreIn.wszStandbyFile);
                }
                Text("");
            }
            catch (Exception)
            {
            }
            catch
            { }
        }
        #endregion Restore Data structure

        #region Clone Data Structure
        /// <summary>
        /// Stores the new database map, recovery flags, target instances and LUN list for the clone
        /// starts.
        /// </summary>
        public void SetCloneStructure(ref Hashtable ihtNewDBs, ref bool[] pbRecoveryIn, ref List<string> lstNewSqlServerInstances, ref SmLunList pVldList)
        {
            m_htNewDBs = ihtNewDBs;
            m_pbRecovery = pbRecoveryIn;
            m_lstNewSqlServerInstances = lstNewSqlServerInstances;
            m_pVldList = pVldList;
        }
        #endregion Clone Data Structure

        #region Delete Clone Data Structure
        /// <summary>
        /// Stores the clone deletion or split inputs and sets the progress length to one step per
        /// server plus one, or 5 when no server array is given. For example, 3 servers give 4
        /// steps.
        /// </summary>
        public void SetDeleteCloneStructure(ref List<TreeNode> lstDBNodes, ref SmSqlInstances pDelClone, ref int[] iServer, ref int[] iDBs, bool bTerminateConnection)
        {
            try
            {
                m_lstDBNodes = lstDBNodes;
                m_pDBsDelClone = pDelClone;
                m_nServers = iServer;
                m_nDBs = iDBs;

                #region Exception handling improved for stop button.

                m_bTerminateConnection = bTerminateConnection;

                #endregion Exception handling improved for stop button.

                m_lProgRange = 5;

                if (m_nServers != null && m_nServers.Length > 0)
                {
                    m_lProgRange = m_nServers.Length + 1;
                }
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Lists the clone names from the selected nodes' "DATA" entries. A malformed node stops
        /// the listing without an error.
        /// </summary>
        public void DisplayDeleteCloneParameters()
        {
            try
            {
                Text("Delete Clone Summary");
                string strText = string.Empty;
                List<TreeNode> lstDBNodes = m_lstDBNodes;
                Text("Following clones will be deleted ");
                foreach (TreeNode Node in lstDBNodes)
                {
                    SmSqlDatabase pDb = ((Dictionary<object, object>)(Node.Tag as SMNode).m_Data)["DATA"] as SmSqlDatabase;
                    strText = string.Format("Clone Name : {0}", pDb.wszDbName);
                    Text(strText);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Lists the clones to split, reading names from the nodes the same way as
        /// DisplayDeleteCloneParameters.
        /// </summary>
        public void DisplaySplitCloneParameters()
        {
            try
            {
                Text("Split Clone Summary");
                string strText = string.Empty;
                List<TreeNode> lstDBNodes = m_lstDBNodes;
                Text("Following clones will be Splitted ");
                foreach (TreeNode Node in lstDBNodes)
                {
                    SmSqlDatabase pDb = ((Dictionary<object, object>)(Node.Tag as SMNode).m_Data)["DATA"] as SmSqlDatabase;
                    strText = string.Format("Clone Name : {0}", pDb.wszDbName);
                    Text(strText);
                }
            }
            catch (Exception)
            { }
        }
        #endregion Delete Clone Data Structure

        /// <summary>
        /// Builds the backup rows and then appends the restore rows after them. It notes the entry
        /// and row counts before BuildRestoreTaskList adds to the same lists, so
        /// ShowRestoreTaskList starts with the first restore entry.
        /// </summary>
        public void ShowDBCloneTaskList()
        {
            try
            {
                ShowBackupTaskList();
                int nOffSet = 0;
                if (m_ulTaskList != null && m_ulTaskList.Count > 0)
                {
                    nOffSet = m_ulTaskList.Count;
                }

                int nListOffSet = listTasks.Items.Count;
                BuildRestoreTaskList();
                ShowRestoreTaskList(nOffSet, nListOffSet);
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Clone-only shows only the restore-style rows, numbered from 1.
        /// </summary>
        public void ShowCloneTaskList()
        {
            BuildRestoreTaskList();
            ShowRestoreTaskList();
        }
        #region Some More Util functions

        /// <summary>
        /// True when CompareTo, which compares according to the current culture, finds both strings
        /// equal. A null first string throws.
        /// </summary>
        public bool CompareTimeString(string strTimeX, ref string strTimeY)
        {
            if (strTimeX.CompareTo(strTimeY) == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the row's task id, or 0 when the index is out of range. Set headers also carry
        /// 0.
        /// </summary>
        public int TaskId(int index)
        {
            try
            {
                return (int)listTasks.Items[index].Tag;
            }
            catch (Exception)
            {
                return 0;
            }

            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Reads a row's state from its icon: 0 is done, 1 running, 2 error or skipped. Any other
        /// value, including the initial image 3, reads as none, as does a bad index.
        /// </summary>
        public SmTaskState TaskState(int index)
        {
            try
            {
                int nState = listTasks.Items[index].ImageIndex;
                if (nState == 0)
                    return SmTaskState.eOk;

                if (nState == 1)
                    return SmTaskState.eExecuting;

                if (nState == 2)
                    return SmTaskState.eErr;

                return SmTaskState.eNone;
            }
            catch (Exception)
            {
                return SmTaskState.eNone;
            }

            catch
            {
                return SmTaskState.eNone;
            }
        }
        /// <summary>
        /// Writes the state's number as the image index. It relies on the enum's numbers matching
        /// the image indexes that TaskState reads.
        /// </summary>
        public void SetTaskState(int index, SmTaskState state)
        {
            try
            {
                listTasks.Items[index].ImageIndex = (int)state;
            }
            catch (Exception)
            { }

            catch
            { }
        }

        /// <summary>
        /// Turns running rows before the given index into done. An index of 0 or below, or an empty
        /// list, changes nothing.
        /// </summary>
        public void SetExecutingTaskAsOk(int index)
        {
            try
            {
                if (listTasks == null ||
                    listTasks.Items == null ||
                    listTasks.Items.Count <= 0 ||
                    index <= 0)
                {
                    return;
                }

                for (int n = 0; n < index; n++)
                {
                    try
                    {
                        if (listTasks.Items[n] == null)
                            continue;

                        if (TaskState(n) == SmTaskState.eExecuting)
                        {
                            SetTaskState(n, SmTaskState.eOk);
                        }
                    }
                    catch (Exception)
                    { }
                    catch
                    { }
                }
            }
            catch (Exception)
            { }
            catch
            {
            }
        }

        /// <summary>
        /// Changes rows before index from one state to another; the row at index itself is left
        /// alone. Failures on single rows are skipped so the rest still change.
        /// </summary>
        public void ChangeTaskStatus(int index, SmTaskState currentState, SmTaskState newState)
        {
            try
            {
                if (listTasks == null ||
                    listTasks.Items == null ||
                    listTasks.Items.Count <= 0 ||
                    index <= 0)
                {
                    return;
                }

                for (int n = 0; n < index; n++)
                {
                    try
                    {
                        if (listTasks.Items[n] == null)
                            continue;

                        if (TaskState(n) == currentState)
                        {
                            SetTaskState(n, newState);
                        }
                    }
                    catch (Exception)
                    { }
                    catch
                    { }
                }
            }
            catch (Exception)
            { }
            catch
            {
            }
        }

        /// <summary>
        /// Changes every row in the given state to the new state. SetOperationEnd uses it to finish
        /// the list.
        /// </summary>
        public void ChangeTaskStatus(SmTaskState currentState, SmTaskState newState)
        {
            try
            {
                if (listTasks == null ||
                    listTasks.Items == null ||
                    listTasks.Items.Count <= 0)
                {
                    return;
                }

                for (int iIndex = 0; iIndex < listTasks.Items.Count; iIndex++)
                {
                    try
                    {
                        if (listTasks.Items[iIndex] == null)
                            continue;

                        if (TaskState(iIndex) == currentState)
                        {
                            SetTaskState(iIndex, newState);
                        }
                    }
                    catch (Exception)
                    { }
                    catch
                    { }
                }
            }
            catch (Exception)
            { }
            catch
            {
            }
        }

        public delegate void SetProgressDeletgate(int nStep);

        /// <summary>
        /// Moves the bar to an absolute position, on the UI thread. It never moves backwards, and
        /// calls after the form is disposed are ignored.
        /// </summary>
        public void SetProgress(int nStep)
        {
            try
            {
                if (this.IsDisposed)
                    return;

                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new SetProgressDeletgate(SetProgress), new object[] { nStep });
                    return;
                }

                if (progressStatus.GetPos() < nStep)
                {
                    progressStatus.SetPos(nStep);
                }
            }

            catch (Exception)
            { }
            catch
            { }
        }

        #endregion Some More Util functions

        #region AG parameters process
        /// <summary>
        /// Turns the backup input into an availability group request when a filter is set: group
        /// names and count, then either the preferred-replica flag or the primary/secondary choice
        /// (both for any other type) with the priority range. BackupPriority must hold at least two
        /// values in that case.
        /// </summary>
        public void PopulateAGParamsInBackupInfo()
        {
            if (m_agParameter == null)
                return;

            m_pBkInfo.cAGs = m_agParameter.LstAGsName.Count;
            m_pBkInfo.ppwszAvailabilityGroups = m_agParameter.LstAGsName.ToArray();

            if (m_agParameter.PrefBackupReplica)
            {
                m_pBkInfo.bPreferredBackupReplica = m_agParameter.PrefBackupReplica;
            }
            else
            {

                switch (m_agParameter.DbType)
                {
                    case DatabaseType.Primary:
                        m_pBkInfo.bPrimary = true;
                        break;
                    case DatabaseType.Secondary:
                        m_pBkInfo.bSecondary = true;
                        break;
                    default:
                        m_pBkInfo.bPrimary = true;
                        m_pBkInfo.bSecondary = true;
                        break;
                }

                m_pBkInfo.nBackupPriorityMin = m_agParameter.BackupPriority[0];
                m_pBkInfo.nBackupPriorityMax = m_agParameter.BackupPriority[1];
            }

            //Unused structures(to ensure that service treats it as AG backup)...
            m_pBkInfo.pDbIn = null;
            m_pBkInfo.cDBs = 0;
        }
        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header panel with the clock labels, the task and report tabs, the
        /// progress bar and the button panel, in that order. The image list names icons 0–2, which
        /// TaskState reads as done, running and error. The bar's Step of 1 sets how far StepIt
        /// moves in OnText.
        /// </summary>
        private void InitializeComponent()
        {
            this.Icon = SMSQLKeyStrings.AppIcon;
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSQLStatusDlg));
            this.tableStatus = new TableLayoutPanel();
            this.tabStatus = new TabControl();
            this.tabTasks = new TabPage();
            this.listTasks = new ListView();
            this.columnStatus = new ColumnHeader();
            this.columnTasks = new ColumnHeader();
            this.imageStatus = new ImageList(this.components);
            this.tabReports = new TabPage();
            this.textReport = new RichTextBox();
            this.panel1 = new Panel();
            this.buttonStart = new Button();
            this.buttonCancel = new Button();
            this.buttonPrint = new Button();
            this.panel2 = new Panel();
            this.labelTime = new Label();
            this.labelTimeTitle = new Label();
            this.progressStatus = new SMSQLProgressCtrl();
            this.tableStatus.SuspendLayout();
            this.tabStatus.SuspendLayout();
            this.tabTasks.SuspendLayout();
            this.tabReports.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableStatus
            // 
            resources.ApplyResources(this.tableStatus, "tableStatus");
            this.tableStatus.Controls.Add(this.tabStatus, 0, 1);
            this.tableStatus.Controls.Add(this.panel1, 0, 3);
            this.tableStatus.Controls.Add(this.panel2, 0, 0);
            this.tableStatus.Controls.Add(this.progressStatus, 0, 2);
            this.tableStatus.Name = "tableStatus";
            // 
            // tabStatus
            // 
            this.tabStatus.Controls.Add(this.tabTasks);
            this.tabStatus.Controls.Add(this.tabReports);
            resources.ApplyResources(this.tabStatus, "tabStatus");
            this.tabStatus.MinimumSize = new System.Drawing.Size(598, 351);
            this.tabStatus.Name = "tabStatus";
            this.tabStatus.SelectedIndex = 0;
            this.tabStatus.SizeMode = TabSizeMode.FillToRight;
            // 
            // tabTasks
            // 
            this.tabTasks.Controls.Add(this.listTasks);
            resources.ApplyResources(this.tabTasks, "tabTasks");
            this.tabTasks.Name = "tabTasks";
            this.tabTasks.UseVisualStyleBackColor = true;
            // 
            // listTasks
            // 
            this.listTasks.Columns.AddRange(new ColumnHeader[] {
            this.columnStatus,
            this.columnTasks});
            resources.ApplyResources(this.listTasks, "listTasks");
            this.listTasks.GridLines = true;
            this.listTasks.LargeImageList = this.imageStatus;
            this.listTasks.Name = "listTasks";
            this.listTasks.SmallImageList = this.imageStatus;
            this.listTasks.UseCompatibleStateImageBehavior = false;
            this.listTasks.View = View.Details;
            // 
            // columnStatus
            // 
            resources.ApplyResources(this.columnStatus, "columnStatus");
            // 
            // columnTasks
            // 
            resources.ApplyResources(this.columnTasks, "columnTasks");
            // 
            // imageStatus
            // 
            this.imageStatus.ImageStream = ((ImageListStreamer)(resources.GetObject("imageStatus.ImageStream")));
            this.imageStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageStatus.Images.SetKeyName(0, "ok_icon.ico");
            this.imageStatus.Images.SetKeyName(1, "curr_ico.ico");
            this.imageStatus.Images.SetKeyName(2, "cancel_i.ico");
            // 
            // tabReports
            // 
            this.tabReports.Controls.Add(this.textReport);
            resources.ApplyResources(this.tabReports, "tabReports");
            this.tabReports.Name = "tabReports";
            this.tabReports.UseVisualStyleBackColor = true;
            // 
            // textReport
            // 
            this.textReport.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.textReport, "textReport");
            this.textReport.Name = "textReport";
            this.textReport.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonStart);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonPrint);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new EventHandler(this.buttonPrint_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelTime);
            this.panel2.Controls.Add(this.labelTimeTitle);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // labelTime
            // 
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            // 
            // labelTimeTitle
            // 
            resources.ApplyResources(this.labelTimeTitle, "labelTimeTitle");
            this.labelTimeTitle.Name = "labelTimeTitle";
            // 
            // progressStatus
            // 
            this.progressStatus.ForeColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.progressStatus, "progressStatus");
            this.progressStatus.Name = "progressStatus";
            this.progressStatus.Step = 1;
            // 
            // SMSQLStatusDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableStatus);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "SMSQLStatusDlg";
            this.ShowIcon = false;
            this.Load += new EventHandler(this.SMSQLStatusDlg_Load);
            this.tableStatus.ResumeLayout(false);
            this.tabStatus.ResumeLayout(false);
            this.tabTasks.ResumeLayout(false);
            this.tabReports.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer

    }


}
