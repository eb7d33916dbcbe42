/*
 * Runs SQL Server full database backups to a file, restores full and log backups from files,
 * verifies backup files and checks whether a log backup fits a restore chain, all through SMO
 * against the connection held in m_pServer. The shared base class holds one reusable Restore and
 * the text used in progress messages, and its three restore-side methods each swap that Restore's
 * single file device before use. Every public operation returns false when m_pServer is null or
 * its file argument is empty. SMO errors are caught and passed to DisplayErrorMessage, and
 * progress and completion events go to NotifyClientEvent. A caller sets the backup path with
 * SetBackupFileLocation before StreamFullBackup, and for a chain restores the full backup with
 * recovery off before applying logs in order, the last with bLast set.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;


namespace SmSqlSMO
{
    /// <summary>
    /// Holds the state shared by the backup and restore subclasses: the target file for backups,
    /// the label used in progress messages, and one Restore object kept across calls.
    /// </summary>
    public class CSmSqlSMOBackupRestore : CSmSqlSMODb
    {
        /// <summary>
        /// Backup target path for StreamFullBackup; null until SetBackupFileLocation is called, and
        /// that method does nothing while it is null or empty.
        /// </summary>
        protected string m_strBackupFile;
        /// <summary>
        /// Label put between brackets in progress and completion messages. Only StreamFullBackup
        /// sets it, to "server:database"; otherwise it keeps its last value, which starts empty.
        /// </summary>
        protected string m_strDbText;
        /// <summary>
        /// Created on first use by any of the verify, log-check or restore methods and then reused,
        /// so properties set by one call stay in place for the next unless that call sets them
        /// again.
        /// </summary>
        protected Restore m_pRestore;

        public CSmSqlSMOBackupRestore()
        {
            // If the body does not reach the success flag, the finally block disposes the base so
            // a half-built object releases what the base holds.
            bool bInitSucceed = false;
            try
            {
                m_strBackupFile = null;
                m_pRestore = null;
                m_strDbText = "";
                bInitSucceed = true;
            }
            finally
            {
                if (!bInitSucceed)
                    base.Dispose(true); ;
            }
        }

        private void Free()
        { }

        public void SetBackupFileLocation(String strBackupFile)
        {
            m_strBackupFile = strBackupFile;
        }

        public bool VerifyStreamBackup(String strBackupFile, ref bool bVerifyOK)
        {
            // Stays null unless SqlVerify reports a reason, so NotifyClientEvent is called only
            // when there is something to report.
            string strFailReason = null;
            // The return value only says whether verification ran to the end; the verify result
            // itself goes out through bVerifyOK.
            bool bVerifyDialogDone = false;

            if (m_pServer == null)
                return false;

            if (strBackupFile != null && strBackupFile.Length >= 1)
            {
                try
                {

                    // One Restore object is reused across calls, and each call leaves at most one
                    // device on it. Removing that device before adding keeps the count at one, so
                    // the next SQL command reads only this file.
                    if (m_pRestore == null)
                        m_pRestore = new Restore();
                    else if (m_pRestore.Devices.Count > 0)
                        m_pRestore.Devices.RemoveAt(0);

                    m_pRestore.Devices.AddDevice(strBackupFile, DeviceType.File);
                    // File number 1 selects the first backup set in the file, which is where
                    // StreamFullBackup writes, since it overwrites the file each time.
                    m_pRestore.FileNumber = 1;
                    strFailReason = null;
                    bVerifyOK = m_pRestore.SqlVerify(m_pServer, out strFailReason);
                    if (strFailReason != null)
                        NotifyClientEvent(strFailReason, false);

                    bVerifyDialogDone = true;
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException erDb)
                {
                    DisplayErrorMessage(erDb);
                }
                catch (Exception er)
                {
                    DisplayErrorMessage(er);
                }
            }

            return bVerifyDialogDone;
        }

        /// <summary>
        /// Handler for a finished backup or restore, shared by all operations here; it prefixes the
        /// server message with the database label.
        /// </summary>
        public void BackupRestore_Complete(object sender, ServerMessageEventArgs e)
        {
            NotifyClientEvent("Database [" + m_strDbText + "] " + e.ToString(), false);
        }

        /// <summary>
        /// With PercentCompleteNotification at 5, fires about every 5 percent; for example 35 on
        /// "srv:db" gives "Database [srv:db] Percent: 35% completed".
        /// </summary>
        public void BackupRestore_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            int nPercent = e.Percent;
            NotifyClientEvent("Database [" + m_strDbText + "] Percent: " + nPercent.ToString() + "% completed", false);
        }

      

        /// <summary>
        /// Decides whether a log backup belongs to the chain being restored. It returns true when
        /// the backup header was read and checked, and reports the decision in bSkipLog. The check
        /// runs only when a recovery fork ID or a previous log LSN is given, so a full backup LSN
        /// alone does not start it.
        /// </summary>
        public bool CanApplyLogBackup(String strBackupFile,  String strFullBkupRecoveryId, String strFullBkupLastLSN, String strPrevLogLastLSN, ref bool bSkipLog)
        {
            int nZero = 0;
            decimal decMinLSN = (decimal)nZero;
            decimal decMaxLSN = (decimal)nZero;
            decimal decLSN = (decimal)nZero;
            DataTable dtBackupHeader = null;
            String strTemp;
            bool bApplyLogDialogDone = false;
            // Cleared first so every early return and every failure leaves the caller with "do not
            // skip".
            bSkipLog = false;

            if (m_pServer == null)
                return false;

            if (strBackupFile != null && strBackupFile.Length >= 1)
            {
                if (strFullBkupRecoveryId != null || strPrevLogLastLSN  != null)
                {
                    try
                    {
                        if (m_pRestore == null)
                            m_pRestore = new Restore();
                        else if (m_pRestore.Devices.Count > 0)
                            m_pRestore.Devices.RemoveAt(0);

                        m_pRestore.Devices.AddDevice(strBackupFile, DeviceType.File);
                        m_pRestore.FileNumber = 1;
                        // Reads the header of the first backup set on the file; an empty result
                        // makes Rows[0] throw, which the catch turns into a false return.
                        dtBackupHeader = m_pRestore.ReadBackupHeader(m_pServer);


                        //Check to see if the recovery ID of the 
                        //Log and the full backup matches. If it doesnt match, then
                        //we will ignore this log (it is probably from another replica)
                        if (dtBackupHeader != null)
                        {
                            if (!String.IsNullOrEmpty(strFullBkupRecoveryId))
                            {
                                strTemp = dtBackupHeader.Rows[0]["RecoveryForkID"].ToString();
                                // The comparison ignores case, so fork IDs that differ only in
                                // letter case count as a match.
                                if (strTemp != null && String.Compare(strTemp, strFullBkupRecoveryId, true) != 0)
                                {
                                    bSkipLog = true;
                                }
                            }

                            // At most one LSN test is applied: the full backup's last LSN wins
                            // when both LSNs are given, and a log whose LSNs do not parse as
                            // decimals is never skipped on LSN grounds.
                            if (!String.IsNullOrEmpty(strFullBkupLastLSN) || !String.IsNullOrEmpty(strPrevLogLastLSN))
                            {
                                if (decimal.TryParse(dtBackupHeader.Rows[0]["FirstLsn"].ToString(), out decMinLSN) &&
                                    decimal.TryParse(dtBackupHeader.Rows[0]["LastLsn"].ToString(), out decMaxLSN))
                                {
                                    decLSN = (decimal)nZero;
                                    if (!String.IsNullOrEmpty(strFullBkupLastLSN))
                                    {
                                        if ( decimal.TryParse(strFullBkupLastLSN, out decLSN))
                                        {
                                            // The full backup's last LSN must fall inside this
                                            // log's range. With FirstLsn 1000 and LastLsn 2000, a
                                            // full LSN of 1500 keeps the log and 2500 skips it.
                                            if (decLSN < decMinLSN || decLSN > decMaxLSN)
                                                bSkipLog = true;
                                        }                                       
                                    }
                                    else if (decimal.TryParse(strPrevLogLastLSN, out decLSN))
                                    {
                                        // Check to see if the Last LSN of the previous Log and 
                                        // the  First LSN of this transaction log matches
                                        if (decLSN != decMinLSN)
                                            bSkipLog = true;
                                    }
                                }
                            }
                        }
                        bApplyLogDialogDone = true;
                    }
                    catch (SmoException erDb)
                    {
                        DisplayErrorMessage(erDb);
                    }
                    catch (Exception er)
                    {
                        DisplayErrorMessage(er);
                    }

                    // Reached only when the header check did not finish; the skip flag passed
                    // along is then still false.
                    if (!bApplyLogDialogDone)
                        NotifyClientEvent("CElsatraSqlRestore::CanApplyLogBackup_SMO end: SkipLog: %d", bSkipLog);
                }

            }

            return bApplyLogDialogDone;
        }

        /// <summary>
        /// Calling Free inside try keeps base.Dispose in the finally block, so the base is cleaned
        /// up even if Free throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Free();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }


    }

    /// <summary>
    /// Adds full database backup to the shared state; the login timeout given to the constructor is
    /// stored in the base-class field m_dwSQLLogInTimeout.
    /// </summary>
    public class CSmSqlSMOBackup : CSmSqlSMOBackupRestore
    {
        public CSmSqlSMOBackup(int dwLogInTimeout)
        {
            bool bInitSucceed = false;
            try
            {
                m_dwSQLLogInTimeout = dwLogInTimeout;
                bInitSucceed = true;
            }
            finally
            {
                if (!bInitSucceed)
                    base.Dispose(true); ;
            }
        }

        public CSmSqlSMOBackup()
        {

        }

        private void Free()
        {
        }

        /// <summary>
        /// Writes a full backup of strDb to the file set through SetBackupFileLocation and returns
        /// true once SqlBackup has returned without an exception.
        /// </summary>
        public bool StreamFullBackup(String strDb)
        {
            bool bBackupDialogDone = false;

            if (m_pServer == null)
                return false;

            if (m_strBackupFile != null && m_strBackupFile.Length >= 1)
            {
                try
                {

                    // Set before the backup starts so the progress and completion messages raised
                    // during SqlBackup name this server and database.
                    m_strDbText = m_pServer.Name + ":" + strDb;

                    // A new Backup object is made each call, so the two handlers below are
                    // attached exactly once per backup.
                    Backup bkFullDb = new Backup();
                    bkFullDb.Action = BackupActionType.Database;
                    bkFullDb.Database = strDb;
                    bkFullDb.Devices.Add(new BackupDeviceItem(m_strBackupFile, DeviceType.File));
                    // Initialize overwrites any backup sets already in the file, leaving this
                    // backup as file number 1 for the verify and header reads.
                    bkFullDb.Initialize = true;
                    bkFullDb.Checksum = true;
                    bkFullDb.BackupSetName = "SnapManagerBackup";
                    bkFullDb.BackupSetDescription = "Created by SnapManager for SQL Server";
                    bkFullDb.Incremental = false;
                    // Checksum and ContinueAfterError together make the server compute page
                    // checksums and carry on past checksum errors instead of stopping.
                    bkFullDb.ContinueAfterError = true;
                    bkFullDb.PercentCompleteNotification = 5;
                    bkFullDb.PercentComplete += new PercentCompleteEventHandler(BackupRestore_PercentComplete);
                    bkFullDb.Complete += new ServerMessageEventHandler(BackupRestore_Complete);
                    bkFullDb.SqlBackup(m_pServer);

                    bBackupDialogDone = true;
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException erDb)
                {
                    DisplayErrorMessage(erDb);
                }
                catch (Exception er)
                {
                    DisplayErrorMessage(er);
                }
            }
            return bBackupDialogDone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // No subclass cleanup is needed here, so disposing passes straight to the base
                    // with the same flag.
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

    }

    /// <summary>
    /// Adds full database and log restores on top of the shared Restore; the login timeout given to
    /// the constructor is stored in m_dwSQLLogInTimeout.
    /// </summary>
    public class CSmSqlSMORestore : CSmSqlSMOBackupRestore
    {
        public CSmSqlSMORestore(int dwLogInTimeout)
        {
            bool bInitSucceed = false;
            try
            {
                m_dwSQLLogInTimeout = dwLogInTimeout;
                bInitSucceed = true;
            }
            finally
            {
                if (!bInitSucceed)
                    base.Dispose(true); ;
            }
        }
        public CSmSqlSMORestore()
        {

        }

        private void Free()
        {
        }

        /// <summary>
        /// Applies one log backup to strDb. Logs are applied one call at a time in chain order, and
        /// bLast marks the final log so the database is recovered after it.
        /// </summary>
        public bool RestoreLogFile(String strDb, String strLogBackupFile, bool bLast, bool bPointInTimeLast,
                                             String strPointInTime, String strStandbyFile, bool bKeepReplication)
        {
            bool bRestoreDialogDone = false;

            if (m_pServer == null)
                return false;

            if (strLogBackupFile != null && strLogBackupFile.Length >= 1)
            {
                if (strDb != null && strDb.Length >= 1)
                {
                    try
                    {
                        if (m_pRestore == null)
                            m_pRestore = new Restore();
                        else if (m_pRestore.Devices.Count > 0)
                            m_pRestore.Devices.RemoveAt(0);

                        m_pRestore.Database = strDb;
                        // A restore needs exclusive use of the database, so when
                        // GetCurrentDatabase reports it and m_pDb is set, every connection to it
                        // is killed first, without asking.
                        if (GetCurrentDatabase(strDb) == true)
                        {
                            // This database already exists, 
                            // if exclusive access, kill it
                            if (m_pDb != null)
                                m_pServer.KillAllProcesses(strDb);
                        }

                        m_pRestore.Devices.AddDevice(strLogBackupFile, DeviceType.File);
                        m_pRestore.Action = RestoreActionType.Log;

                        // A standby path of two or more characters sets only StandbyFile;
                        // NoRecovery and KeepReplication are not set on this path and keep their
                        // values from earlier calls.
                        if (strStandbyFile != null && strStandbyFile.Length >= 2)
                            m_pRestore.StandbyFile = strStandbyFile;
                        else
                        {
                            m_pRestore.StandbyFile = null;
                            m_pRestore.KeepReplication = bKeepReplication;

                            // NoRecovery will be false for the last file, bLast is true for the last file
                            m_pRestore.NoRecovery = (bLast == false) ? true : false;
                            // Keeps replication settings only on the recovering restore: with
                            // bKeepReplication true and a non-last log both are true, so it is
                            // cleared, while with bKeepReplication false it is already false.
                            if (bKeepReplication == m_pRestore.NoRecovery)
                                m_pRestore.KeepReplication = false;
                        }

                        // Point-in-time applies only to the log marked for it; any other call
                        // clears a value left on the reused Restore.
                        if (bPointInTimeLast == true && strPointInTime != null && strPointInTime.Length > 1)
                            m_pRestore.ToPointInTime = strPointInTime;
                        else
                            m_pRestore.ToPointInTime = null;

                        m_pRestore.PercentCompleteNotification = 5;
                        // Removing each handler before adding it leaves exactly one subscription
                        // on the reused Restore, so repeated calls do not send duplicate progress
                        // messages.
                        m_pRestore.PercentComplete -= new PercentCompleteEventHandler(BackupRestore_PercentComplete);
                        m_pRestore.PercentComplete += new PercentCompleteEventHandler(BackupRestore_PercentComplete);
                        m_pRestore.Complete -= new ServerMessageEventHandler(BackupRestore_Complete);
                        m_pRestore.Complete += new ServerMessageEventHandler(BackupRestore_Complete);
                        m_pRestore.SqlRestore(m_pServer);

                        bRestoreDialogDone = true;
                    }
                    catch (Microsoft.SqlServer.Management.Smo.SmoException erDb)
                    {
                        DisplayErrorMessage(erDb);
                    }
                    catch (Exception er)
                    {
                        DisplayErrorMessage(er);
                    }
                }
            }
            return bRestoreDialogDone;
        }

        /// <summary>
        /// Restores a full backup into strDb. bForceRestore both allows replacing an existing
        /// database and allows its connections to be killed, and bRecovery false leaves the
        /// database restoring so logs can follow.
        /// </summary>
        public bool StreamFullRestore(String strDb, String strBackupFile, bool bForceRestore, bool bRecovery,
                                                String strStandbyFile, bool bKeepReplication)
        {
            bool bRestoreDialogDone = false;
            // True only when this call creates the Restore, which is the only case in which the
            // progress and completion handlers are attached below.
            bool bFirstRestore = true;

            if (m_pServer == null)
                return false;

            if (strBackupFile != null && strBackupFile.Length >= 1)
            {
                if (strDb != null && strDb.Length >= 1)
                {
                    try
                    {
                        if (m_pRestore == null)
                            m_pRestore = new Restore();
                        else
                        {
                            if (m_pRestore.Devices.Count > 0)
                                m_pRestore.Devices.RemoveAt(0);
                            // The Restore was made by an earlier verify, log check or restore
                            // call, so handlers are not attached again here.
                            bFirstRestore = false;
                        }
                        m_pRestore.Database = strDb;
                        if (GetCurrentDatabase(strDb) == true)
                        {
                            // This database already exists, 
                            // if exclusive access, kill it
                            if ( m_pDb != null && bForceRestore == true )
                                m_pServer.KillAllProcesses(strDb);
                        }

                        m_pRestore.Devices.AddDevice(strBackupFile, DeviceType.File);
                        m_pRestore.ReplaceDatabase = bForceRestore;
                        m_pRestore.Action = RestoreActionType.Database;
                        // Clears any point-in-time left on the reused Restore by RestoreLogFile,
                        // so the full backup is restored whole.
                        m_pRestore.ToPointInTime = null;

                        if (strStandbyFile != null && strStandbyFile.Length >= 2)
                            m_pRestore.StandbyFile = strStandbyFile;
                        else
                        {
                            m_pRestore.StandbyFile = null;
                            // With bRecovery false, NoRecovery is true and the database waits for
                            // log restores; with bRecovery true it comes online at once.
                            m_pRestore.NoRecovery = (bRecovery == false) ? true : false;
                            m_pRestore.KeepReplication = bKeepReplication;
                        }

                        m_pRestore.PercentCompleteNotification = 5;

                        if (bFirstRestore)
                        {
                            m_pRestore.PercentComplete += new PercentCompleteEventHandler(BackupRestore_PercentComplete);
                            m_pRestore.Complete += new ServerMessageEventHandler(BackupRestore_Complete);
                        }
                        m_pRestore.SqlRestore(m_pServer);

                        bRestoreDialogDone = true;
                    }
                    catch (Microsoft.SqlServer.Management.Smo.SmoException erDb)
                    {
                        DisplayErrorMessage(erDb);
                    }
                    catch (Exception er)
                    {
                        DisplayErrorMessage(er);
                    }
                }
            }
            return bRestoreDialogDone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // No subclass cleanup is needed here, so disposing passes straight to the base
                    // with the same flag.
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

    }
}
