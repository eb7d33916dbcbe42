/*
 * Holds the parameter objects the snap-in's cmdlets fill from user input for listing backups,
 * restoring and cloning. It also defines a backup identifier and a cursor that points to one
 * backup inside a restore dataset. The list-backup data can fill a missing server or SQL instance
 * from the other value or from the local machine name. A new cursor has every index at -1 and
 * every string empty, so it reports not found until a backup name is set.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using GaldaLor.SnapManager.SMSQLServices;
using System.Security.Principal;
using SMSQLClientCommon;

namespace SMSQLPSSnapIn
{
    public class SMSQLPSLstBkupData
    {
        public string m_strServername = string.Empty;
        public string m_strBackupServer = string.Empty;
        public string m_strSqlSrvInstance = string.Empty;
        public string m_strDatabasename = string.Empty;
        public string m_strUserName = string.Empty;
        public string m_strPassword = null;
        public string m_strSnapInfo = string.Empty;

        /// <summary>
        /// Fills whichever of server and instance is empty. If both are empty, both become the
        /// local machine name. If only the server is empty, the server comes from the host part
        /// that SmSqlSrvName returns for the instance. If only the instance is empty, the instance
        /// becomes the machine name. If both are set, nothing changes. Any exception is caught and
        /// dropped, so the fields keep whatever values they had when it was thrown.
        /// </summary>
        public void SetDefaultsIfRequired()
        {
            try
            {
                if ((string.IsNullOrEmpty(m_strServername) == true) && (string.IsNullOrEmpty(m_strSqlSrvInstance) == true))
                {
                    m_strServername = m_strSqlSrvInstance = Environment.MachineName;
                }
                else if ((string.IsNullOrEmpty(m_strServername) == true) &&
                         (string.IsNullOrEmpty(m_strSqlSrvInstance) == false))
                {
                    // The host is derived from the given instance string rather than from the
                    // local machine.
                    SmSqlSrvName smSqlSrvName = new SmSqlSrvName(m_strSqlSrvInstance);
                    string strHostName = string.Empty;
                    smSqlSrvName.GetHostRoot(ref strHostName);
                    m_strServername = strHostName;
                }
                else if ((string.IsNullOrEmpty(m_strServername) == false) &&
                         (string.IsNullOrEmpty(m_strSqlSrvInstance) == true))
                {
                    m_strSqlSrvInstance = Environment.MachineName;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class SMSQLPSRestoreData
    {
        public bool bRestoreRemoteBackup = false;
        public bool bNoAccessToRemoteBackup = false;

        /// <summary>
        /// Proxy and server default to the local machine name, read each time a new object is
        /// created.
        /// </summary>
        public string strProxyServer = Environment.MachineName;
        public string m_strServername = Environment.MachineName;
        public string m_strBackupServer = string.Empty;
        public string m_strUserName = string.Empty;
        public string m_strPassword = null;
        public string m_strBackupname = string.Empty;
        public string[] m_strSqlSrvInstance = null;
        public string[] m_strDatabasename = null;
        public bool m_bForceRestore = true;
        public int[] m_nNoTransLogs = null;
        public bool m_bRstrArcv = false;
        public string[] m_strRemoteVolumes = null;
        public string m_strSnapInfo = string.Empty;
        public bool m_bVerify = false;
        public string m_strVerifyServerInstance = string.Empty;
        public string m_strMountServerPassword = null;
        public bool m_bVerDestVolume = false;
        public string[] m_strVerifyOnDestVolumes = null;
        public string[] m_strPointInTime = null; // Set the restore to time
        public string m_strAGs = null;
        public string m_strMountServerLogin = string.Empty;
        public EnumDbccOption[] m_eDbccOptions = null;
        public bool m_bNamedInst = false;
        public bool m_bMountAsNewDB = false;
        public string[] m_strNewDbName = null;
        public string[] m_strNewSqlSrvInstance = null;
        public string m_strMountDirOnNewSqlSrvInstance = null;
        public SMSQLRunCmd m_RunCmdPre = new SMSQLRunCmd(true);
        public SMSQLRunCmd m_RunCmdPost = new SMSQLRunCmd(false);
        public string m_strStandbyPath = string.Empty;

        public string[] m_strTargetLocation = null;
        public bool m_bRecoverDB = true;
        public bool bOverride = false;
        /// <summary>
        /// Starts at -1, a value no real count can have, so the default can be told apart from a
        /// count that was set.
        /// </summary>
        public int m_restoreLastBackupCount = -1;
        public bool[] m_arybRecoverDb = null;
        public string m_strFGName = string.Empty;
        public string[] m_strMarkName = null;
        public string[] m_strMarkTime = null;
        public bool m_bRestoreBeforeMark = false;
        public EnumFetchLogbackups m_eFetchLogBackups;
    }

    public class SMSQLPSCloneData
    {
        public string[] m_strDatabaseNames = null;
        /// <summary>
        /// Server and instance default to the lower-cased machine name; the restore data keeps the
        /// machine name's original case.
        /// </summary>
        public string m_strServername = Environment.MachineName.ToLower();
        public string m_strUserName = string.Empty;
        public string m_strPassword = null;
        public string m_strSqlSrvInstance = Environment.MachineName.ToLower();
        public string m_strJobInstance = string.Empty;
        public string m_resyncCloneJob = string.Empty;
    }

    public class SmSqlBackupId
    {
        public string strBackup = string.Empty;
        /// <summary>
        /// DateTime.MinValue stands for no backup time yet.
        /// </summary>
        public DateTime backupTime = DateTime.MinValue;
    }

    /// <summary>
    /// Records where one backup sits in a restore dataset (dataset, database, filegroup, backup set
    /// and vdisk set positions), together with the names and time found there.
    /// </summary>
    public class SmSqlRestoreDatasetCursor: ICloneable
    {
        /// <summary>
        /// Each index starts at -1, which is not a valid array position, until a lookup sets it.
        /// </summary>
        public int rdsetIdx = -1;
        public int dbIdx = -1;
        public int fgIdx = -1;
        public int bsetIdx = -1;
        public int vsetIdx = -1;
        public bool bByVdiskBackup = false;
        public string strBackup = string.Empty;
        public string strSqlSrvInstance = string.Empty;
        public string strDatabase = string.Empty;
        public string strFileGroup = string.Empty;
        public DateTime backupTime = DateTime.MinValue;
        public EnumRetentionType eRetention;

        /// <summary>
        /// Returns a field-by-field copy. The four strings are rebuilt from their characters into
        /// new instances. Every other field is an int, bool, DateTime or enum and is copied by
        /// value, so later changes to one cursor do not show in the other.
        /// </summary>
        public object Clone()
        {
            SmSqlRestoreDatasetCursor cur = new SmSqlRestoreDatasetCursor();
            cur.bByVdiskBackup = bByVdiskBackup;
            cur.eRetention = eRetention;
            cur.rdsetIdx = rdsetIdx;
            cur.dbIdx = dbIdx;
            cur.fgIdx = fgIdx;
            cur.bsetIdx = bsetIdx;
            cur.vsetIdx = vsetIdx;
            cur.strBackup = new string(strBackup.ToCharArray());
            cur.strSqlSrvInstance = new string(strSqlSrvInstance.ToCharArray());
            cur.strDatabase = new string(strDatabase.ToCharArray());
            cur.strFileGroup = new string(strFileGroup.ToCharArray());
            cur.backupTime = backupTime;
            return cur;
        }

        /// <summary>
        /// A cursor counts as found once strBackup holds a non-empty name; null and empty both read
        /// as not found.
        /// </summary>
        public bool IsFound()
        {
            return !string.IsNullOrEmpty(strBackup);
        }
        public bool IsVdisk()
        {
            return bByVdiskBackup;
        }
    }
}
