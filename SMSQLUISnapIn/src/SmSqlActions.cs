/*
 * Shared wizard and snap-in types. SMSQLBackupData is a plain holder of backup settings with their
 * default values. SMWizardPage is an abstract base that implements ISMWizardPage navigation using
 * page metadata passed to its constructor rather than stored in a control's Tag. SMActionInfo
 * bundles the display data, image and handler for an MMC action, and SMAction takes an array of
 * these for registration.
 */
using System;

using Microsoft.ManagementConsole;
using System.Windows.Forms;

/// <summary>
/// Collection of SMSQL actions that we want to expose on the tree node and action menu.
/// </summary>
///
namespace SMSQLUISnapIn
{
    /// <summary>
    /// All fields are public and mutable; wizard pages read and write them directly, so the
    /// initializers below are the defaults a new backup starts with.
    /// </summary>
    public class SMSQLBackupData
    {

        public bool m_bDelInExcess = true;
        /// <summary>
        /// Retention count kept as text, starting at "0", separately from the numeric m_SnapKeep.
        /// </summary>
        public string m_SnapIKeepStr = "0";
        public bool m_BkUpRadioBtn = true;
        public bool m_bBackupTransLog = false;
        public int m_nBackType;
        public bool m_VerifyBtn = false;
        public GaldaLor.SnapManager.SMSQLServices.EnumRetentionType m_nRetent;
        /// <summary>
        /// Pre-command and post-command settings are separate SMSQLRunCmd objects, told apart only
        /// by the constructor flag.
        /// </summary>
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPre = new SMSQLClientCommon.SMSQLRunCmd(true);
        public SMSQLClientCommon.SMSQLRunCmd m_RunCmdPost = new SMSQLClientCommon.SMSQLRunCmd(false);
        public bool m_bLogBackupAfter = false;
        public bool m_bDelCmd = false;
        public string m_strTaskName = string.Empty;
        public float m_SnapKeep;
        public bool m_bDelRetainUpMin = false;
        public SMSQLClientCommon.SMSQLArchiveParams archiveInput = new SMSQLClientCommon.SMSQLArchiveParams();
        public bool m_bBkVerify = false;
        public long m_pCheck;
        public int m_MaxGrpID = -1;
        public int m_nSelected;
        public bool m_bNoAllMirrored;
        public bool m_bUpdateMirror;
        public bool m_bVerifyMirrored;
        public string m_strMountDir = "";
        public string m_strTLMarkName = string.Empty;
        public string m_strTLMarkDesc = string.Empty;
        public bool m_bSQLSchedSelected = false;
        public bool m_bSchedLater = false;
        public bool m_bReplaceExisting = false;
        public bool m_bNewUtm = false;
        public bool m_bUtmDays = false;
        public float m_fUtmKeep = 0;
        /// <summary>
        /// Default share backup layout: backup streams per drive for each named instance.
        /// </summary>
        public GaldaLor.SnapManager.SMSQLServices.EnumBackupToShareType enBackupToShareOption = GaldaLor.SnapManager.SMSQLServices.EnumBackupToShareType.BackupStreamsPerDriveForEachNamedInstance;
        public bool m_bFederated = false;
        public bool m_bAGBackup = false;
        public bool m_bCopyOnlyBackup = false;
        public bool m_bCopyOnlyLogBackup = false;
        public bool m_bShDelLogs = false;
        public bool m_bShDayBasedRentention = false;
        public int m_nShRetain;
        public float m_fShRetainDays = 0;
    }

    /// <summary>
    /// Subclasses supply the agent and metadata through the constructor; m_smWz stays null until
    /// Initialize or the WzBase setter runs.
    /// </summary>
    public abstract class SMWizardPage : SMUIBaseLib.ISMWizardPage
    {
        protected SMUIBaseLib.SMWizBase m_smWz;
        protected SMSQLAgent m_Agent;
        protected SMUIBaseLib.SMWzPageMetadata m_Tag;

        protected SMWizardPage(SMSQLAgent sqlAgent, SMUIBaseLib.SMWzPageMetadata PageMetadata)
        {
            m_Agent = sqlAgent;
            m_Tag = PageMetadata;
        }

        public SMUIBaseLib.SMWizBase WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public void Initialize(SMUIBaseLib.SMWizBase smWz)
        {
            m_smWz = smWz;
        }

        #region ISmWizardPage Members

        public string NavigationID { get { return string.Empty; } }
        public string PageTitle { get { return string.Empty; } }
        public bool ShowBack { get { return true; } }
        public bool ShowCancel { get { return true; } }
        /// <summary>
        /// Every page built on this base offers Finish, whereas the migration options page returns
        /// false for it.
        /// </summary>
        public bool ShowFinish { get { return true; } }
        public bool ShowHelp { get { return true; } }
        public bool ShowNext { get { return true; } }

        public void ActionBack()
        {
            SMUIBaseLib.SMWzPageMetadata page = m_Tag;
            page.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(page.m_wzPrev);
        }

        public bool ActionCancel()
        {
            return true;
        }

        public bool ActionFinish()
        {
            return true;
        }

        public void ActionHelp()
        {
            
        }

        /// <summary>
        /// Moves forward only when a next page is recorded; otherwise the current page stays
        /// visible and nothing happens.
        /// </summary>
        public void ActionNext()
        {
            try
            {
                SMUIBaseLib.SMWzPageMetadata page = m_Tag;
                if (page.m_wzNext != null)
                {
                    page.m_panelCurrent.Visible = false;
                    m_smWz.ShowWizardPage(page.m_wzNext);
                }
            }
            catch (Exception)
            {
            }
        }

        public void OnActivatePage()
        {
        }
        #endregion
    }

    /// <summary>
    /// Encapsulation of SMSQL action info.
    /// </summary>
    public struct SMActionInfo
    {
        public string SMDisplayName;
        public string SMDescription;
        public int SMimageIndex;
        /// <summary>
        /// MMC delegate that is called when the user triggers this action.
        /// </summary>
        public Microsoft.ManagementConsole.Action.ActionEventHandler SMActionEventHandler;
        /// <summary>
        /// MMC category that groups the action in the action pane and menus.
        /// </summary>
        public ActionCategory SMActionCategory;

        public SMActionInfo(
            string DisplayName,
            string Description,
            int imageIndex,
            Microsoft.ManagementConsole.Action.ActionEventHandler ActionHandler,
            ActionCategory actCategory)
        {
            this.SMDisplayName = DisplayName;
            this.SMDescription = Description;
            this.SMimageIndex = imageIndex;
            this.SMActionEventHandler = ActionHandler;
            this.SMActionCategory = actCategory;
        }

    }

    /// <summary>
    /// Helper class to encapsulate management of SMSQL tree node actions.
    /// </summary>
    public static class SMAction
    {
        /// <summary>
        /// Register action handlers for all SMSQL actions.
        /// </summary>
        public static void RegisterActionEventHandlers(SMActionInfo[] SMSQLActionInfo)
        {
        }
    }
}
