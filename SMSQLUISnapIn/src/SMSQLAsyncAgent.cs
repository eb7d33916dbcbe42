/*
 * Runs one server agent's long service operations on STA worker threads and reports their progress
 * and end to a status dialog. These are backup, configuration, restore, reseed, clone, clone
 * replica, split or delete of clones, and backup deletion. A Start method copies its inputs into
 * public fields and starts a thread procedure that reads them, so those fields are the state
 * shared between caller and worker. The thread procedures share one shape: mark the server active,
 * route service notifications to the dialog, call the service, report the end, then unsubscribe
 * and mark the server inactive in finally. Clone paths first take a clone backup, then
 * PrepareClone builds restore inputs from matching sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.ServiceModel;

using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;
using SMFW;
using SMScheduler;
using SMSQLUISnapIn.Resources;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// One instance carries the inputs for the operation it starts. A second Start call on the same
    /// instance overwrites the shared fields and m_Thread, so inputs are only stable while one
    /// operation is in flight.
    /// </summary>
    public class SMSQLAsyncAgent
    {
        /// <summary>
        /// Holds the worker most recently started by a Start method. Each Start method replaces it,
        /// and nothing in this class joins or waits on the thread.
        /// </summary>
        private Thread m_Thread;
        /// <summary>
        /// Text handed to the dialog by OperationEnd. Thread procedures clear it at their start and
        /// set the success text just before reporting success, so failure paths normally pass it
        /// empty.
        /// </summary>
        private String m_strStatusMessage = String.Empty;
        /// <summary>
        /// Read by RestoreThreadProc to switch the success text and the summary heading to clone
        /// wording. This class only reads it, so the caller sets it before StartRestore.
        /// </summary>
        public bool bClone = false;
        public bool bErrorInJob = false;
        /// <summary>
        /// Per-database restore inputs appended by PrepareClone. CloneReplicaThreadProc turns this
        /// list into the array sent to RestoreAll, and index k here pairs with index k in
        /// m_lstDatasetDB.
        /// </summary>
        private List<SmSqlRestoreDbIn> m_lstRstDbIn = new List<SmSqlRestoreDbIn>();
        /// <summary>
        /// Database sets appended by PrepareClone in step with m_lstRstDbIn, so both lists always
        /// have the same length after a PrepareClone call that returns true.
        /// </summary>
        private List<SmSqlDataSetDatabase> m_lstDatasetDB = new List<SmSqlDataSetDatabase>();
        /// <summary>
        /// Single request object for RestoreAll. CloneReplicaThreadProc fills its count, array,
        /// host and timestamp just before the call.
        /// </summary>
        private SmSqlRestoreIn m_lstRestoreDbIn = new SmSqlRestoreIn();
        /// <summary>
        /// Single dataset wrapper for RestoreAll, filled from m_lstDatasetDB with a matching count
        /// in CloneReplicaThreadProc.
        /// </summary>
        private SmSqlDataSetDatabases m_lstDatasetDbs = new SmSqlDataSetDatabases();

        /// <summary>
        /// The agent is stored in both agent fields, and the timestamp is kept for stamping the
        /// configuration, clone restore and delete inputs. The dialog may be null for SetProgress,
        /// but OperationEnd and the thread procedures dereference it.
        /// </summary>
        public SMSQLAsyncAgent(SMSQLAgent svrAgent, SMSQLStatusDlg dlgStatus, String wszTimeStamp)
        {
            m_svrAgentMMC = svrAgent;
            m_svrAgent = svrAgent;
            m_svrAgent.m_Data = svrAgent.m_Data;
            m_dlgStatus = dlgStatus;
            m_strTimeStamp = wszTimeStamp;
        }

        public void WriteObject(String strMsg)
        {
        }//WriteObject()

        /// <summary>
        /// Converts a step number into dialog progress by multiplying it by PROGRESS_BASE_STEP. For
        /// example, step 3 becomes 3 times that base. Any error is swallowed, so a progress update
        /// can never end the worker thread.
        /// </summary>
        public void SetProgress(int nStep)
        {
            try
            {
                if (m_dlgStatus == null)
                    return;
                // Steps start at 1 in the clone procedures. Step 0 would report zero progress.
                m_dlgStatus.SetProgress(nStep * SMSQLKeyStrings.PROGRESS_BASE_STEP);
            }
            catch (Exception ex)
            {
                // The message is read and discarded. The catch exists only so that a dialog error
                // stays inside this method.
                ex.Message.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the failure flag, the post flag and the current status message to the dialog.
        /// Unlike SetProgress there is no null check, so the worker relies on m_dlgStatus having
        /// been supplied to the constructor.
        /// </summary>
        public void OperationEnd(bool bFailed, bool bPost)
        {
            m_dlgStatus.OnOperationEnd(bFailed, bPost, m_strStatusMessage);
        }

        /// <summary>
        /// Queues a deferred verification job and polls it at the service's log interval, given in
        /// seconds and multiplied by 1000 here, until the job completes. A result other than 0 or 1
        /// is treated as failure. On failure, the job is marked E_FAIL with the message and the
        /// exception is rethrown.
        /// </summary>
        private void QueueDeferredIntegrityVerificationJob(
              String sqlInstance,
              SmSqlJobClient jobClient,
              SmSqlBackupIn backupInput)
        {
            // Stays 0 until the service reports its log interval. If the call that starts the job
            // throws, the catch sees the value unchanged.
            int refreshInterval = 0;
            String statusMessage = String.Empty;
            String[] detailsStatus = null;
            try
            {
                // Starts the deferred verification on the service side. From here on, jobClient
                // tracks that job, and its Job object is what the checks below read.
                jobClient.RunDeferredVerification(sqlInstance, backupInput);
                this.m_jobClient = jobClient;
                // The service gives the interval in seconds. For example, a 5 second interval
                // becomes a 5000 ms wait for WaitToExecute and WaitToComplete.
                refreshInterval = jobClient.QueueService.GetDetailedJobStatusLogInterval() * 1000;
                int waitTime = 0;
                // The first wait uses 0 so that queued status is shown at once. Later waits use
                // the refresh interval.
                while (!jobClient.WaitToExecute(waitTime))
                {
                    waitTime = refreshInterval;
                    // Each pass while the job is still queued fetches the detailed queued status.
                    // A null array and null entries are skipped, so only real lines reach the
                    // dialog.
                    detailsStatus = jobClient.GetDetailedQueuedJobStatus();
                    if (detailsStatus != null)
                    {
                        foreach (String detailIndex in detailsStatus)
                        {
                            if (detailIndex != null)
                            {
                                // Each status line is posted as a separate text notification with
                                // type 0 through SetText, which sends hrResult 0.
                                SetText(detailIndex, 0);
                            }
                        }
                    }
                }
                // The body is empty on purpose. The loop only blocks until WaitToComplete reports
                // completion, polling once per refresh interval. No status lines are posted while
                // the job runs.
                do
                {
                }
                while (!jobClient.WaitToComplete(refreshInterval));
                // Cancellation only records m_bUserCancel. Whether the method throws is still
                // decided by the HRResult check below, so a cancelled job with a result of 0 or 1
                // returns normally.
                if (jobClient.Job.JobStatus == SMJobStatus.SM_CANCELLED)
                {
                    m_bUserCancel = true;
                }
                // Example: a result of 1 passes like 0, and any other value, such as 2, builds the
                // failure text with the job ID and error description and throws it into the catch
                // below.
                if ((jobClient.Job.HRResult != 0) &&
                   (jobClient.Job.HRResult != 1))
                {
                    statusMessage = String.Format(
                          "Verification Only Job [JobID={0}] is failed. {1}",
                          jobClient.Job.JobID,
                          jobClient.Job.ErrorDescription);
                    throw new Exception(statusMessage);
                }
            }
            catch (Exception ex)
            {
                // The Job object may be null if the failure happened before the service created
                // it. In that case nothing is recorded and the exception is only passed on.
                if (jobClient.Job != null)
                {
                    jobClient.Job.HRResult = SMSQLErrorCode.E_FAIL;
                    jobClient.Job.ErrorDescription = ex.Message;
                }
                throw ex;
            }
            finally
            {
                // m_jobClient is exposed only while the job runs, and it is always cleared, even
                // on failure.
                this.m_jobClient = null;
            }
        }

        // SM-SQL Backup operation on background.
        public void BackUpThreadProc()
        {
            // The status becomes S_OK only after Backup returns. If Backup throws, the code goes
            // to the catch blocks, so the else branch below never runs from this method.
            UInt32 isBackupStatus = SMSQLErrorCode.E_FAIL;

            try
            {
                try
                {
                    // Marking the server active is best effort. A failure here must not stop the
                    // backup, and the finally block always marks it inactive again.
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    // The active-marker failure is read and dropped so the backup continues.
                    ex.Message.ToString();
                }
                // Status and cancel state are reset because this object may be reused for a later
                // operation after an earlier one left them set.
                m_strStatusMessage = String.Empty;
                m_bUserCancel = false;
                // The event handler is pointed at this dialog before subscribing, so that service
                // notifications raised during the call reach the right status window. It is
                // unsubscribed in finally to avoid duplicate handlers on the next job.
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;
                SmSqlBackupResults pbkRslts = null;
                // The service call blocks this worker thread until the backup finishes or throws.
                // Any throw skips the status text and goes to the typed catch blocks below.
                m_svrAgent.ServiceProvider.backup.Backup(m_pBkInfo, out pbkRslts);
                isBackupStatus = SMSQLErrorCode.S_OK;
                // The order matters here: verify-only takes precedence over log backup, and log
                // backup takes precedence over verify.
                if (m_pBkInfo.bVerifyOnly)
                {
                    m_strStatusMessage = "Verification of Database Snapshot Backup " +
                       "Sucessfully Completed.";
                }
                else if (m_pBkInfo.bLogBackup)
                {
                    m_strStatusMessage = "Transaction Log Backup Successfully " +
                       "Completed.";
                }
                else if (m_pBkInfo.bVerify)
                {
                    m_strStatusMessage = "Full database backup with verification " +
                       "successfully completed.";
                }
                else
                {
                    m_strStatusMessage = "Full database backup successfully " +
                       "completed.";
                }
                if (isBackupStatus == SMSQLErrorCode.S_OK)
                {
                    OperationEnd(false, true);
                }
                else
                {
                    OperationEnd(true, true);
                }
                String msg = "\n*****BACKUP RESULT SUMMARY*****\n";
                WriteObject(msg);
                // The RST notification for this server is posted only after the dialog has been
                // told of success. A failed backup posts no notification.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.RST, m_svrAgent.m_strServer);

            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // Catch order matters. FaultException<SmException> derives from FaultException, so
                // it must be caught first. ProtocolException is a separate communication error
                // that the service layer can raise outside a fault.
                MessageBox.Show("Backup operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                // The backup path reports service faults with PromptException, as
                // DeleteBackupThreadProc does. The other thread procedures use ReportException.
                SMSQLHResult.PromptException(ex, "Backup operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Backup operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Backup operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    // Each cleanup step has its own try block, so a failure to unsubscribe still
                    // lets SetInActive run. Errors in either step are dropped.
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    // Clears the active marker set at the start of the method. This runs on
                    // success and on every caught failure.
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        //SM-SQL Configure operation on background.
        public void ConfigureThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                // The same reset as in BackUpThreadProc, so text or a cancel flag from an earlier
                // operation does not leak into this one.
                m_strStatusMessage = String.Empty;
                m_bUserCancel = false;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                // The config input is stamped with the timestamp given to the constructor before
                // it is sent.
                m_pCfgIn.wszTimeStamp = m_strTimeStamp;
                // The agent's SelectInstance is called before the configuration call, and an
                // exception from it is reported as a configuration failure.
                m_svrAgent.SelectInstance();
                // m_pDBs holds the old instances that StartConfig received as pOldSvr. The new
                // instances, old and new per-disk snapshot information, the matching LUN list and
                // the stamped config input go with it.
                m_svrAgent.ServiceProvider.config.SetSmSqlConfig(m_pDBs, m_pNewSvr,
                                                            m_pOldMDbs, m_pNewMDbs, m_pVldList, m_pCfgIn);

                m_strStatusMessage = "Configuration of SQL Server for use with SnapManager successfully " +
                                            "completed.\n\n" +
                                            "Make a backup immediately, as the previous backups " +
                                             "might not be valid after the configuration change.\n\n" +
                                             "Note: It is advisable to backup master database after " +
                                             "database configuration has changed.";

                // Success is reported to the dialog before the view notifications are posted
                // below.
                OperationEnd(false, true);

                String msg = "\n*****CONFIGURATION RESULT SUMMARY*****\n";
                WriteObject(msg);

                // A configuration change affects both the backup view and the restore view, so
                // both are notified.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.BKUP, m_svrAgent.m_strServer);
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.RST, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                MessageBox.Show("Configuration operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                // SmException faults go through ReportException, and the other exception types
                // show a plain message box with the exception text.
                SMSQLHResult.ReportException(ex, "Configuration operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Configuration operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Configuration operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    // Without this removal the handler stays attached to the provider, and the
                    // next operation would add a second copy.
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    // Runs after any outcome, matching the SetActive call at the top.
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        //SM-SQL Restore operation on background.
        public void RestoreThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                // Same reset and event routing as in the other thread procedures. The dialog
                // assignment happens before subscribing, so the first notification already reaches
                // this dialog.
                this.m_strStatusMessage = String.Empty;
                this.m_bUserCancel = false;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                this.m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                SmSqlRestoreResult pRestRslts = null;
                // Uses the restore input and database set that StartRestore stored. The result
                // object is not read afterwards, and success is inferred from the call returning
                // without throwing.
                this.m_svrAgent.ServiceProvider.restore.Restore(
                      this.m_pRestoreIn,
                      this.m_pRestoreDbSet,
                      out pRestRslts);
                // The restore text is set first and then replaced when bClone is set. The same
                // test picks the summary heading below.
                this.m_strStatusMessage = "Restore completed Successfully";
                if (bClone)
                {
                    this.m_strStatusMessage = "Clone completed Successfully";
                }
                this.OperationEnd(false, true);

                String msg = "\n*****Restore RESULT SUMMARY*****\n";
                if (bClone)
                {
                    msg = "\n*****Clone RESULT SUMMARY*****\n";
                }
                WriteObject(msg);

                // Posts the RST notification for this server after success.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.RST, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                MessageBox.Show("Restore operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Every failure path reports failure to the dialog with the post flag set, the
                // same as success does.
                this.OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportException(ex, "Restore operation failed.");
                this.OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Restore operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Restore operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    this.m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        //SM-SQL Reseed operation on background.
        public void ReseedThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                this.m_strStatusMessage = String.Empty;
                this.m_bUserCancel = false;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                this.m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                SmSqlRestoreResult pRestRslts = null;
                // The call and inputs are the same as in RestoreThreadProc. Whatever makes this a
                // reseed is carried in m_pRestoreIn as StartReseed received it, and only the texts
                // differ here.
                this.m_svrAgent.ServiceProvider.restore.Restore(
                      this.m_pRestoreIn,
                      this.m_pRestoreDbSet,
                      out pRestRslts);
                // Set just before OperationEnd, so the dialog receives this text with the success
                // flag.
                this.m_strStatusMessage = "Reseed completed Successfully";
                this.OperationEnd(false, true);

                String msg = "\n*****Reseed RESULT SUMMARY*****\n";
                WriteObject(msg);

                // As with restore, the RST notification follows a successful reseed.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.RST, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                MessageBox.Show("Reseed operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OperationEnd(true, true);
            }
            catch (FaultException< SmException> ex)
            {
                SMSQLHResult.ReportException(ex, "Reseed operation failed.");
                this.OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Reseed operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Reseed operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    this.m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        // SM-SQL Delete Clone operation on background.
        public void DeleteCloneThreadProc()
        {
            // A single message object is reused for every task-text notification, so only hrResult
            // changes between calls.
            SmNotifyMessage Evt = new SmNotifyMessage();
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                // Same reset and routing as the other procedures, done before the first task text
                // is posted, so those texts reach this dialog.
                m_bUserCancel = false;
                m_strStatusMessage = String.Empty;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                // Here hrResult carries a task ID rather than a result code. The event handler is
                // called directly with NOTIFY_SETTEXT, so START and DELETE task texts reach the
                // dialog without a service round trip.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_START;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DELETE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                // Step 1 marks the setup as done before any clone is detached.
                SetProgress(1);

                int iLoop;
                // m_nServer and m_nDB are parallel arrays, and m_nDB must be at least as long as
                // m_nServer. Progress is the loop index plus 2 because step 1 is reported before
                // the loop. For example, with two clones the steps are 1, 2 and 3.
                for (iLoop = 0; iLoop < m_nServer.Length; iLoop++)
                {
                    // One detach call per server and database pair, using the shared instance set
                    // and the terminate-connection flag. The int to UInt32 casts keep the bit
                    // pattern, so a negative ID such as -1 would arrive as 4294967295.
                    m_svrAgent.ServiceProvider.admin.DetachDatabaseOnSnapshotLun(
                          m_pDelCloneInstances,
                          (
                          UInt32)m_nServer[iLoop],
                         (UInt32)m_nDB[iLoop],
                         m_bTerminateConnection);
                    SetProgress(iLoop + 2); // already 1 step done
                }

                // CLEANUP and DONE are posted only after every detach returned. A throw inside the
                // loop jumps straight to a catch that posts DONE alone.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_CLEANUP;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);

                m_strStatusMessage = "Delete clone operation completed successfully";
                OperationEnd(false, true);

                String msg = "\n*****Restore RESULT SUMMARY*****\n";
                WriteObject(msg);
                // Deleting clones posts a BKUP notification rather than RST.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.BKUP, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // Every failure path still posts the DONE task text, so the dialog leaves its
                // running step.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DONE;
                // Posting DONE before the message box moves the dialog off its running step while
                // the error is shown.
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Delete Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                // SmException faults use ReportException, after the same DONE text as the other
                // failure paths.
                SMSQLHResult.ReportException(ex, "Delete Clone operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Delete Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_DELETECLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Delete Clone operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        // SM-SQL Split Clone operation on background.
        public void SplitCloneThreadProc()
        {
            SmNotifyMessage Evt = new SmNotifyMessage();
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                // Same reset and routing as DeleteCloneThreadProc, including the reuse of one
                // message object for the task texts.
                m_bUserCancel = false;
                m_strStatusMessage = String.Empty;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                // START and SPLIT task texts are posted directly through the handler before the
                // service call, followed by progress step 1.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_START;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_SPLIT;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                SetProgress(1);

                String wszNewDB = String.Empty;
                // Only the first server and database entry is split, and a forced split is not
                // requested.
                m_svrAgent.ServiceProvider.admin.SplitDatabaseAndGetStatus(
                      m_pDelCloneInstances,
                         (UInt32)m_nServer[0],// first db server
                         (UInt32)m_nDB[0],// first db
                        false,// no force split
                        out wszNewDB,
                        m_pVldList);
                // Step 2 is reported only after the split returns. The new database name the
                // service gives back is not used further here.
                SetProgress(2);

                // DONE is posted before the success end, in the same order as in
                // DeleteCloneThreadProc.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);

                m_strStatusMessage = "Split clone operation completed successfully";
                OperationEnd(false, true);

                String msg = "\n*****Split Clone RESULT SUMMARY*****\n";
                WriteObject(msg);

                // Like clone deletion, a split posts a BKUP notification.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.BKUP, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // Every failure path posts the DONE task text, then shows the error, then ends the
                // operation as failed.
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Split Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                SMSQLHResult.ReportException(ex, "Split Clone operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Split Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                Evt.hrResult = (uint)SMSQLKeyStrings.TASKID_SPLITCLONE_DONE;
                m_svrAgent.m_Eventhandler.NotifyEventHandler(
                   NOTIFY_SETTEXT, Evt);
                MessageBox.Show("Split Clone operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        // SM-SQL Clone operation on background.
        public void CloneThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                // Same reset and routing as the other procedures. The backup, the set search and
                // the restore below all run under one subscription.
                m_strStatusMessage = String.Empty;
                m_bUserCancel = false;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                SmSqlBackupResults pbkRslts = null;
                // The backup is flagged as a clone backup before it runs. PrepareClone then looks
                // for sets no older than this backup's timestamp.
                m_pBkInfo.bCloneBackup = true;
                // The clone backup must finish first, because PrepareClone searches for sets whose
                // time is at or after m_pBkInfo.wszTimeStamp.
                this.m_svrAgent.ServiceProvider.backup.Backup(m_pBkInfo, out pbkRslts);

                // A false result has already shown its own message when no set was found. Either
                // way this throw lands in the generic catch, which reports the clone as failed.
                if (PrepareClone(false) == false)
                {
                    throw new Exception("An error occurred while process data for clone operation.");
                }

                // PrepareClone fills most of m_pRestoreIn but not its timestamp, so the
                // constructor's timestamp is stamped here, before the restore call.
                this.m_pRestoreIn.wszTimeStamp = m_strTimeStamp;
                SmSqlRestoreResult pRestRslts = null;
                // Restores using m_pRestoreIn and the database set that PrepareClone left in
                // m_pRestoreDbSet.
                this.m_svrAgent.ServiceProvider.restore.Restore(
                      this.m_pRestoreIn,
                      this.m_pRestoreDbSet,
                      out pRestRslts);
                m_strStatusMessage = "Database clone completed successfully.";
                OperationEnd(false, true);

                String msg = "\n*****CLONE RESULT SUMMARY*****\n";
                WriteObject(msg);

                // A successful clone posts a BKUP notification.
                SMSQLNotificationHandler.Notify(SMSQLNotificationType.BKUP, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                MessageBox.Show("Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                SMSQLHResult.ReportException(ex, "Clone operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Clone operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Clone operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        // SM-SQL Clone Replica operation on background.
        public void CloneReplicaThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                m_strStatusMessage = String.Empty;
                m_bUserCancel = false;
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                SmSqlBackupResults pbkRslts = null;
                // Same clone backup as CloneThreadProc. PrepareClone is then called with true, so
                // every matching set is collected rather than one.
                m_pBkInfo.bCloneBackup = true;
                this.m_svrAgent.ServiceProvider.backup.Backup(m_pBkInfo, out pbkRslts);

                if (PrepareClone(true) == false)
                {
                    throw new Exception("An error occurred while process data for clone operation.");
                }

                this.m_pRestoreIn.wszTimeStamp = m_strTimeStamp;
                SmSqlRestoreResult pRestRslts = null;

                // The shared input is flagged as reseed and clone replica, and RestoreAll then
                // receives the per-database lists that PrepareClone built.
                m_pRestoreIn.bReseed = true;
                m_pRestoreIn.bCloneReplica = true;
                // The primary server and AG name come from the agent's settings, and the old
                // server is the agent's current instance.
                m_pRestoreIn.wszPrimarySvr = m_svrAgent.m_Data.m_strPrimarySvr;
                m_pRestoreIn.wszOldSvr = m_svrAgent.m_strInstance;
                m_pRestoreDbSet.wszAGName = m_svrAgent.m_Data.m_strAgName;

                // Counts are written together with the arrays because the service reads the count
                // fields alongside them.
                m_lstRestoreDbIn.cRstDBs = (UInt32)m_lstRstDbIn.Count;
                // Each count is taken from the same list that is turned into an array on the next
                // line, so count and array always agree. For example, three prepared databases
                // give cRstDBs 3 and a three-element array.
                m_lstRestoreDbIn.pRestoreDbsIn = m_lstRstDbIn.ToArray();
                m_lstDatasetDbs.cDBs = (UInt32)m_lstDatasetDB.Count;
                m_lstDatasetDbs.pDbSet = m_lstDatasetDB.ToArray();

                // RestoreAll is addressed with this agent's server as host, and it gets the same
                // timestamp as the per-database inputs.
                m_lstRestoreDbIn.wszHost = m_svrAgent.m_strServer;

                m_lstRestoreDbIn.wszTimeStamp = this.m_strTimeStamp;

                // A single call restores every prepared database. m_pRestoreIn and m_pRestoreDbSet
                // are set above but are not passed to this call.
                this.m_svrAgent.ServiceProvider.restore.RestoreAll(m_lstRestoreDbIn,
                      m_lstDatasetDbs,
                      out pRestRslts);

                m_strStatusMessage = "Database clone completed successfully.";
                OperationEnd(false, true);

                String msg = "\n*****CLONE RESULT SUMMARY*****\n";
                WriteObject(msg);

                SMSQLNotificationHandler.Notify(SMSQLNotificationType.BKUP, m_svrAgent.m_strServer);
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                MessageBox.Show("Clone Replica operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (FaultException<SmException> ex)
            {
                // This SmException caption differs from the plain message-box captions of the
                // other catch blocks.
                SMSQLHResult.ReportException(ex, "AG Clone Replica operation failed.");
                OperationEnd(true, true);
            }
            catch (FaultException ex)
            {
                MessageBox.Show("Clone Replica operation failed. Details: " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Clone Replica operation failed. Details: " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OperationEnd(true, true);
            }
            finally
            {
                try
                {
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }


        /// <summary>
        /// Wraps plain text in a notify message with hrResult 0 and hands it to the dialog with the
        /// given type. Unlike SetProgress there is no null check on the dialog.
        /// </summary>
        private void SetText(String strText, int dwType)
        {
            SmNotifyMessage Evt = new SmNotifyMessage();
            Evt.wszText = strText;
            Evt.hrResult = 0;
            this.m_dlgStatus.OnText(Evt, dwType);
        }

        // Start work on separate thread for Configuration operation.
        public void StartConfig(SmSqlInstances pOldSvr, SmSqlInstances pNewSvr,
                            SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs,
                            SmSqlConfigIn pCfgIn, SmLunList pVldList)
        {
            // The try only covers storing the inputs and starting the thread. Errors inside
            // ConfigureThreadProc are handled there, on the worker.
            try
            {
                // The old instances go into m_pDBs, which is the field ConfigureThreadProc sends
                // as the first argument.
                m_pDBs = pOldSvr;
                m_pNewSvr = pNewSvr;
                m_pOldMDbs = pOldMDbs;
                m_pNewMDbs = pNewMDbs;
                m_pCfgIn = pCfgIn;
                m_pVldList = pVldList;

                ThreadStart thDelegate = new ThreadStart(ConfigureThreadProc);
                m_Thread = new Thread(thDelegate);
                // Worker threads use STA because they show message boxes and dialogs. The same
                // pattern applies to each Start method below.
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the configuration." +
                                "\nDetails : " + ex.Message,
                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartConfigure()

        // Start work on separate thread for Backup operation.
        public void StartBackup(SmSqlBackupIn pbkIn)
        {
            try
            {
                // The backup input is stored before the thread starts, so BackUpThreadProc always
                // sees it.
                m_pBkInfo = pbkIn;
                ThreadStart thDelegate = new ThreadStart(BackUpThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the backup operation."
                                + "\nDetails : " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartBackup()

        // Start work on separate thread for Restore operation.
        public void StartRestore(ref SmSqlRestoreDbIn m_pRstrIn,
                                    ref SmSqlDataSetDatabase m_pRsgtrDbSet)
        {
            try
            {
                // The ref parameters are only read. The fields take the same objects the caller
                // passed, so the worker and the caller share them.
                m_pRestoreDbSet = m_pRsgtrDbSet;
                m_pRestoreIn = m_pRstrIn;
                ThreadStart thDelegate = new ThreadStart(RestoreThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the restore operation." +
                                "\nDetails : " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartRestore()

        // Start work on separate thread for Reseed operation.
        public void StartReseed(ref SmSqlRestoreDbIn m_pRstrIn,
                                    ref SmSqlDataSetDatabase m_pRsgtrDbSet)
        {
            try
            {
                // Same storing as StartRestore, and the worker then runs ReseedThreadProc instead.
                m_pRestoreDbSet = m_pRsgtrDbSet;
                m_pRestoreIn = m_pRstrIn;
                ThreadStart thDelegate = new ThreadStart(ReseedThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the reseed operation." +
                                "\nDetails : " + ex.Message,
                   SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//Reseed()

        // Start work on separate thread for DeleteClone operation.
        public void StartDeleteClone(
              SmSqlInstances pDelCloneInstances,
              int[] iServerID,
              int[] iDBID,
              bool bTerminateConnection)
        {
            try
            {
                // The server and database arrays are read pairwise by the worker, so they must
                // stay unchanged until the thread finishes.
                m_pDelCloneInstances = pDelCloneInstances;
                m_nServer = iServerID;
                m_nDB = iDBID;
                m_bTerminateConnection = bTerminateConnection;
                ThreadStart thDelegate = new ThreadStart(DeleteCloneThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the delete clone " +
                                "operation." + "\nDetails : " + ex.Message,
                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartDeleteClone()

        // Start work on separate thread for SplitClone operation.
        public void StartSplitClone(
              SmSqlInstances pSplitCloneInstances,
              int[] iServerID,
              int[] iDBID,
              SmLunList pVldList)
        {
            try
            {
                // Split reuses the delete-clone instance field, which SplitCloneThreadProc reads.
                m_pDelCloneInstances = pSplitCloneInstances; //same usage
                // SplitCloneThreadProc reads only index 0 of both arrays, so each must have at
                // least one element. The LUN list goes to the split call.
                m_nServer = iServerID;
                m_nDB = iDBID;
                m_pVldList = pVldList;

                ThreadStart thDelegate = new ThreadStart(SplitCloneThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the split clone " +
                                "operation." + "\nDetails : " + ex.Message,
                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartSplitClone()

        // Start work on separate thread for Clone operation.
        public void StartClone(
              ref
              SmSqlBackupIn pbkIn,
              ref
              SmSqlRestoreDbIn m_pRstrIn,
              ref
              SmSqlDataSetDatabase m_pRstrDbSet,
              ref
              Hashtable htNewDBs,
              ref bool[] pbRecovery,
              ref List<string> lstNewSqlServerInstances,
              ref SmLunList pVldList)
        {
            try
            {
                // Every clone input is stored before the thread starts. m_pRestoreIn and
                // m_pRestoreDbSet are later rewritten by PrepareClone on the worker, and the
                // caller sees that because the objects are shared.
                m_pBkInfo = pbkIn;
                m_pRestoreDbSet = m_pRstrDbSet;
                m_pRestoreIn = m_pRstrIn;
                // PrepareClone and IsValidRestoreDataSet look up lowercased database names in this
                // table and call ToString on its values to get the new names.
                m_htNewDBs = htNewDBs;
                m_pbRecovery = pbRecovery;
                m_lstNewSqlServerInstances = lstNewSqlServerInstances;
                // The LUN list is passed on to GetDetailRestoreDataSet inside PrepareClone.
                m_pVldList = pVldList;

                ThreadStart thDelegate = new ThreadStart(CloneThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the delete clone " +
                                "operation." + "\nDetails : " + ex.Message,
                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartClone()

        // Start work on separate thread for Clone operation.
        public void StartCloneReplica(
              ref
              SmSqlBackupIn pbkIn,
              ref
              SmSqlRestoreDbIn m_pRstrIn,
              ref
              SmSqlDataSetDatabase m_pRstrDbSet,
              ref
              Hashtable htNewDBs,
              ref bool[] pbRecovery,
              ref List<string> lstNewSqlServerInstances)
        {
            try
            {
                // Unlike StartClone, no LUN list is stored, so PrepareClone uses whatever
                // m_pVldList already holds: null on a new instance, or a list from an earlier
                // Start call.
                m_pBkInfo = pbkIn;
                m_pRestoreDbSet = m_pRstrDbSet;
                m_pRestoreIn = m_pRstrIn;
                m_htNewDBs = htNewDBs;
                m_pbRecovery = pbRecovery;
                m_lstNewSqlServerInstances = lstNewSqlServerInstances;

                ThreadStart thDelegate = new ThreadStart(CloneReplicaThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the delete clone " +
                                "operation." + "\nDetails : " + ex.Message,
                           SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Walks instance, database, filegroup and full backup by index to that backup's vdisk set.
        /// It then asks SMSQLRestoreHelper to build the vdisk log restore data starting from
        /// strTimeStamp, using the database's vdisk logs.
        /// </summary>
        public SmSqlRestoreLogByVdisk GetRestoreLogsVdisk(UInt32 instIdx,
                                             UInt32 dbIdx,
                                             UInt32 fgIdx,
                                             UInt32 bkupIdx, String strTimeStamp,
                                             ref SmSqlDataSetInstances pDataSet)
        {
            // Stays null unless the helper fills it, so a missing vdisk set, an exception or a
            // helper that finds nothing all give null.
            SmSqlRestoreLogByVdisk pLogsByVDisk = null;
            try
            {
                // This throws on a missing path, in which case null is returned. A null vdisk set
                // also gives null.
                SmSqlDataSetByVdisk pLogsVdisk = pDataSet.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[
                   fgIdx].pFullSet[bkupIdx].pByVdiskSet;
                if ( pLogsVdisk != null )
                {
                    // Both dataset members are passed by ref, so the helper can change them inside
                    // pDataSet as well as fill the result.
                    SMSQLRestoreHelper.GetByVDiskLogBackupStartIndex(ref pLogsByVDisk,
                       strTimeStamp,
                       ref pDataSet.pDBsSet[instIdx].pDbSet[dbIdx].pLogsByVdisk,
                       ref pDataSet.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                       bkupIdx].pByVdiskSet);
                }
            }
            catch (Exception ex)
            {
                // An index outside an array or a null link on the path ends here and gives null
                // rather than an exception.
                ex.Message.ToString();
                pLogsByVDisk = null;
            }
            return pLogsByVDisk;
        }

        /// <summary>
        /// This copies only the listed fields. Reseed, replica, timestamp and log handle fields on
        /// dest are left unchanged.
        /// </summary>
        private void CopyRestoreDbIn(
              SmSqlRestoreDbIn src,
              SmSqlRestoreDbIn dest)
        {
            dest.bMountDB = src.bMountDB;
            dest.bMountNTAuth = src.bMountNTAuth;
            dest.bRestoreBeforeMark = src.bRestoreBeforeMark;
            dest.bByVdisk = src.bByVdisk;

            // nFileGroupIndex, bStreamBased, bNoLogBackup, bInternalCall, wszAlwaysOnNode,
            // wszDBCCOptions, bAttachDb and pLogByVDisk are not among the copied fields. That is
            // why PrepareClone sets pLogByVDisk on both objects itself.
            dest.nFullBkIndex = src.nFullBkIndex;
            dest.nLogBkStartIndex = src.nLogBkStartIndex;
            dest.nLogBkCount = src.nLogBkCount;

            // Strings are copied as references, which is the same as copying their values, because
            // strings do not change.
            dest.wszFGName = src.wszFGName;
            dest.wszMountSQLSvr = src.wszMountSQLSvr;
            dest.wszMarkName = src.wszMarkName;
            dest.wszMarkTime = src.wszMarkTime;
            dest.wszMountDir = src.wszMountDir;
            dest.wszNewDbName = src.wszNewDbName;
            dest.wszNewServer = src.wszNewServer;
            dest.wszOldHost = src.wszOldHost;
            dest.wszOldInstance = src.wszOldInstance;
        }

        /// <summary>
        /// Finds the newest backup set at or after the backup timestamp that matches the clone
        /// target, then fills m_pRestoreIn, m_lstRstDbIn and m_lstDatasetDB from it. Returns false
        /// if no matching set is found or if any step throws. Each call appends to the lists
        /// without clearing them first.
        /// </summary>
        private bool PrepareClone(bool bAgClone)
        {
            try
            {
                // Stays null if GetRestoreDataSets throws. The loop below then throws on the null,
                // and the outer catch returns false.
                SmSqlDataSetInstances pDataset = null;
                try
                {
                    // Asks for the restore data sets of this agent's server with an empty string
                    // and three false flags. Errors are dropped, because having no data sets is
                    // not treated as an error here.
                    m_svrAgent.ServiceProvider.restore.GetRestoreDataSets(out pDataset,
                                      m_svrAgent.m_strServer,
                                      String.Empty,
                                      false,
                                      false,
                                      false);
                }
                catch (Exception ex)
                {
                    //suppress the error if there are no dataset available
                    ex.Message.ToString();
                }

                //find the newest set
                uint instIdx = 0;
                // Four parallel lists. Position k in each names one accepted set by its instance,
                // database, filegroup and full backup index.
                List<uint> instIdxList = new List<uint>();
                uint dbIdx = 0;
                List<uint> dbIdxList = new List<uint>();
                uint fgIdx = 0;
                List<uint> fgIdxList = new List<uint>();
                uint bkupIdx = 0;
                List<uint> bkupIdxList = new List<uint>();

                bool bFoundSet = false;
                // Number of list entries to prepare: every accepted set for an AG clone, and at
                // most 1 for a standard clone.
                int i = 0;
                // The clone's own backup timestamp is the lower bound. A set qualifies only if its
                // time is not earlier than this bound, and the bound then moves up to each
                // accepted set's time.
                DateTime maxTime = SMSQLClientCommon.SMSQLClientCommon.GetDateTime(this.m_pBkInfo.wszTimeStamp);
                // Counts such as cInstances, cDBs, cFGs and cSets drive the loops, so each must
                // not exceed its array's length.
                for (instIdx = 0; instIdx < pDataset.cInstances; instIdx++)
                {
                    // An instance whose database list came back empty is filled in place by a
                    // per-instance query before its databases are walked.
                    if ((pDataset.pDBsSet[instIdx].pDbSet == null) ||
                         (pDataset.pDBsSet[instIdx].pDbSet.Length == 0)
                         )
                    {
                        m_svrAgent.ServiceProvider.admin.GetOneInstanceDataSets(
                              pDataset.pDBsSet[instIdx].wszServer,
                              m_svrAgent.m_strServer,
                              ref pDataset.pDBsSet[instIdx],
                              String.Empty);
                    }

                    for (dbIdx = 0; dbIdx < pDataset.pDBsSet[instIdx].cDBs; dbIdx++)
                    {
                        for (fgIdx = 0; fgIdx < pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cFGs; fgIdx++)
                        {
                            for (bkupIdx = 0; bkupIdx < pDataset.pDBsSet[instIdx].pDbSet[
                               dbIdx].pFGSet[fgIdx].cSets; bkupIdx++)
                            {
                                // The first character of the stored timestamp is dropped before
                                // parsing. The same Substring(1) is applied again when the start
                                // LSN string is built further down.
                                String strTime =
                                   pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                                   bkupIdx].wszTimeStamp.Substring(1);
                                // For an AG clone, example: with the clone backup at 10:00, a set
                                // at 9:59 is skipped, and sets at 10:00 and 10:05 are both
                                // accepted, giving i = 2 and maxTime 10:05.
                                DateTime tempTime = SMSQLClientCommon.SMSQLClientCommon.GetDateTime(
                                   strTime);
                                // Because of ">=", a later set with an equal time still replaces
                                // the earlier choice, so among ties the last one walked wins.
                                if (tempTime.CompareTo(maxTime) >= 0)
                                {
                                    // Time is checked first, and the target-instance and database
                                    // tests only run for sets that are not too old.
                                    if (IsValidRestoreDataSet(pDataset, instIdx, dbIdx, fgIdx,
                                       bkupIdx, bAgClone))
                                    {
                                        // For an AG clone, every matching set is collected and i
                                        // counts them all.
                                        if (bAgClone)
                                        {
                                            //Add each db on the backup
                                            instIdxList.Add(instIdx);
                                            dbIdxList.Add(dbIdx);
                                            fgIdxList.Add(fgIdx);
                                            bkupIdxList.Add(bkupIdx);
                                            i++;
                                        }
                                        else
                                        {
                                            // For a standard clone, i is pinned to 1, so only the
                                            // first entry in the lists is ever prepared. Later
                                            // matches still append, but sets are only accepted
                                            // when their time is not older than the last accepted
                                            // one, so later entries are never older than the
                                            // first.
                                            instIdxList.Add(instIdx);
                                            dbIdxList.Add(dbIdx);
                                            fgIdxList.Add(fgIdx);
                                            bkupIdxList.Add(bkupIdx);
                                            i = 1;
                                        }
                                        // Raising the bound means that a later-walked set older
                                        // than an accepted one is rejected, even if it is newer
                                        // than the clone backup.
                                        maxTime = tempTime;
                                        bFoundSet = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // This path also runs when GetRestoreDataSets failed and left pDataset null. In
                // that case the loop header throws first, and the outer catch returns false
                // without showing this message.
                if (!bFoundSet)
                {
                    // Shown only when the walk finished without an exception and accepted nothing.
                    MessageBox.Show("Failed to find the backup set information for the clone",
                                SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //now we have up to i dbs to clone. Prepare all restore/dataset structures
                for (int k = 0; k < i; k++)
                {
                    // Reloads the indexes of entry k, so the code below works on one accepted set
                    // at a time.
                    instIdx = instIdxList[k];
                    dbIdx = dbIdxList[k];
                    fgIdx = fgIdxList[k];
                    bkupIdx = bkupIdxList[k];
                    // A fresh per-database input for this entry. It receives shared fields from
                    // m_pRestoreIn via CopyRestoreDbIn at the end of the iteration.
                    SmSqlRestoreDbIn pRestoreIn = new SmSqlRestoreDbIn();
                    // For by-vdisk sets, each database in the set is marked selected or not by
                    // looking up its lowercased name in m_htNewDBs. Selected databases get a new
                    // name and a target instance.
                    if (pDataset.pDBsSet[instIdx].bByVdisk)
                    {
                        // Counts the selected vdisk databases. It is both the index into
                        // m_pbRecovery and the final cByVDbSelected.
                        UInt32 iSelected = 0;
                        m_pRestoreIn.wszOldInstance = pDataset.pDBsSet[instIdx].wszServer;
                        // Sizes the AG name array on the next line. The loop bound re-reads the
                        // same count.
                        uint cDBs = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                           bkupIdx].pByVdiskSet.cByVdiskDbs;
                        // The AG name array is reallocated to one slot per vdisk database before
                        // the loop writes into it.
                        pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.ppwszAGName = new string[cDBs];
                        for (int iLoop = 0; iLoop < (uint)pDataset.pDBsSet[instIdx].pDbSet[
                           dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.cByVdiskDbs; iLoop++)
                        {
                            // The name is lowercased before lookup, so mixed-case names in the set
                            // still match lowercase keys.
                            string dbName = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                               bkupIdx].pByVdiskSet.ppwszDbName[iLoop].ToLower();
                            // Lookups use lowercase names, so the keys in m_htNewDBs must already
                            // be lowercase or the database will never be selected.
                            bool isDbSelected = m_htNewDBs.ContainsKey(dbName);

                            // The same vdisk set object as the long path, so writes through either
                            // name reach the same set.
                            SmSqlDataSetByVdisk dataset = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[
                              fgIdx].pFullSet[bkupIdx].pByVdiskSet;
                            // Every vdisk database gets an explicit selection flag, true or false.
                            pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.pbSelected[
                               iLoop] = isDbSelected;
                            // The filegroup name does not depend on iLoop, so every pass writes
                            // the same value.
                            m_pRestoreIn.wszFGName = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].wszFGName;
                            if ((bool)isDbSelected == true)
                            {
                                // The new name is the table value for the lowercased key,
                                // converted with ToString.
                                pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.ppwszNewDbName[
                                   iLoop] = m_htNewDBs[dbName].ToString();
                                string strInst = string.Empty;
                                // The first entry of m_lstNewSqlServerInstances wins. When the
                                // list is null or empty, wszNewServer from the restore input is
                                // used instead.
                                if (m_lstNewSqlServerInstances != null && m_lstNewSqlServerInstances.Count > 0)
                                {
                                    // Every selected database in this set gets the same target
                                    // instance.
                                    strInst = m_lstNewSqlServerInstances[0];
                                }
                                else
                                {
                                    strInst = m_pRestoreIn.wszNewServer;
                                }
                                // ppwszNewInstance and ppwszNewDbName are written by index, so the
                                // service's arrays must already have cByVdiskDbs slots. Unlike
                                // ppwszAGName, they are not reallocated here.
                                pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.
                                   ppwszNewInstance[iLoop] = strInst;
                                // Recovery flags are consumed in selection order, not in vdisk
                                // order. For example, if the 1st and 3rd databases are selected,
                                // they take m_pbRecovery[0] and m_pbRecovery[1]. The default array
                                // has ten entries, so an eleventh selected database would index
                                // past its end.
                                if ((m_pbRecovery != null) && (!bAgClone))
                                    dataset.pbRecovery[iLoop] = m_pbRecovery[iSelected];
                                // Incremented only for selected databases. For example, if the 1st
                                // and 3rd of four are selected, cByVDbSelected ends at 2.
                                iSelected++;
                            }
                            // For an AG clone, every vdisk database, selected or not, gets
                            // recovery off and the agent's AG name.
                            if (bAgClone)
                            {
                                // This runs after the selection block, so for an AG clone it also
                                // clears any recovery flag set above.
                                dataset.pbRecovery[iLoop] = false;
                                dataset.ppwszAGName[iLoop] = m_svrAgent.m_Data.m_strAgName;
                            }
                        }
                        // cByVDbSelected must equal the number of databases flagged in pbSelected,
                        // which is exactly what iSelected has counted.
                        pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.cByVDbSelected = iSelected;

                    }
                    else
                    {
                        // Non-vdisk path: one database per set, so the new name and filegroup are
                        // set once.
                        m_pRestoreIn.wszOldInstance = pDataset.pDBsSet[instIdx].wszServer;
                        // Throws if the database name is not a key in m_htNewDBs.
                        // IsValidRestoreDataSet has already ensured the key exists for non-vdisk
                        // sets.
                        m_pRestoreIn.wszNewDbName = m_htNewDBs[pDataset.pDBsSet[instIdx].pDbSet[
                           dbIdx].wszDbName.ToLower()].ToString();
                        m_pRestoreIn.wszFGName = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].wszFGName;
                    }

                    // The full backup and filegroup indexes tell the restore which set in the
                    // refreshed database to use.
                    m_pRestoreIn.nFullBkIndex = (int)bkupIdx;
                    m_pRestoreIn.nFileGroupIndex = (int)fgIdx;

                    // The vdisk choice made at instance level also picks the log handling branch
                    // below.
                    m_pRestoreIn.bByVdisk = (bool)pDataset.pDBsSet[instIdx].bByVdisk;
                    String wszOldHost = pDataset.wszHost;
                    String wszOldAlwaysOnNodes = null;
                    // Starts from the dataset's host. The helper may replace it and supply the
                    // AlwaysOn node names for this instance, and both are passed to the detail
                    // query below.
                    SMSQLRestoreHelper.GetHostNamesBySmSqlDataSetInstances(pDataset, (int)instIdx, ref wszOldHost, ref wszOldAlwaysOnNodes);
                    m_pRestoreIn.bInternalCall = false;
                    m_pRestoreIn.wszAlwaysOnNode = wszOldAlwaysOnNodes;
                    m_pRestoreIn.wszOldHost = wszOldHost;
                    // The log settings are cleared here so that GetDetailRestoreDataSet reloads
                    // the log list under the configured fetch scope. Otherwise stale log sets from
                    // the earlier query would remain.
                    EnumFetchLogbackups enumLogScope =
                       SMConfigBase.GetRestoreOptIgnoreLogs();
                    pDataset.pDBsSet[instIdx].pDbSet[dbIdx].eFetchLogBackups = enumLogScope;
                    pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cLogSets = 0;
                    pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pLogSet = null;
                    // *** reset log data ****
                    pRestoreIn.pLogByVDisk = null;
                    // Both inputs are cleared, because pLogByVDisk is not copied by
                    // CopyRestoreDbIn and would otherwise keep a value from the previous entry.
                    m_pRestoreIn.pLogByVDisk = null;
                    SmSqlDatabases pDbs = null;
                    // Refreshes this database's set in place by ref, including the log sets
                    // cleared above, for the chosen full backup index.
                    m_svrAgent.ServiceProvider.restore.GetDetailRestoreDataSet(ref pDataset.pDBsSet[instIdx].pDbSet[dbIdx],
                       wszOldHost,
                       (int)bkupIdx,
                       false,
                       pDataset.pDBsSet[instIdx].wszServer,
                       m_pVldList,
                       wszOldAlwaysOnNodes,
                       false,
                       out pDbs);
                    // The same first-character-trimmed timestamp used in the walk. It is the
                    // starting point for both log helpers.
                    String wszStartLsn =
                       pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].wszTimeStamp.Substring(
                       1);
                    Decimal nLastLsn = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].nLastLSN;
                    String wszLastRecoveryId =
                       pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].wszLastRecoveryId;
                    // For non-vdisk sets, the log range is returned as a start index and an end
                    // bound n, and the count is n minus start. For example, start 2 with n 5 gives
                    // 3 logs. With LSN sorting, n stays at cLogSets.
                    if (!m_pRestoreIn.bByVdisk)
                    {
                        //use smsql ordering
                        int n = (int)pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cLogSets;
                        // Both bounds start at cLogSets. If a helper leaves them unchanged, the
                        // count is zero. For example, with 6 log sets, index 6 and n 6 give 0
                        // logs.
                        int index = (int)pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cLogSets;
                        if (!(pDataset.pDBsSet[instIdx].pDbSet[dbIdx].bSortOnLSN))
                        {
                            // Without LSN sorting, the helper may move both the start index and
                            // the end bound using the start string, the last recovery ID and the
                            // last LSN.
                            SMSQLRestoreHelper.GetLogIndexRestoreAvailable(
                               wszStartLsn,
                               wszLastRecoveryId,
                               nLastLsn,
                               (int)pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cLogSets,
                               ref pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pLogSet,
                               ref index,
                               ref n);
                        }
                        else
                        {
                            // With LSN sorting, only the start index is found from the last LSN,
                            // and n stays at cLogSets. For example, with 6 sets and index 4, 2
                            // logs are restored.
                            SMSQLRestoreHelper.GetLogIndexRestoreOnLSN(
                               nLastLsn,
                               (int)pDataset.pDBsSet[instIdx].pDbSet[dbIdx].cLogSets,
                               ref pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pLogSet,
                               ref index);
                        }
                        m_pRestoreIn.nLogBkStartIndex = index;
                        m_pRestoreIn.nLogBkCount = n - index;
                    }
                    else
                    {
                        //get the vdisk log start index
                        SmSqlRestoreLogByVdisk pLogsByVdisk = null;
                        // Looks up vdisk logs starting from the trimmed timestamp. A null result
                        // leaves pLogByVDisk null on both inputs.
                        pLogsByVdisk = GetRestoreLogsVdisk(instIdx,
                           dbIdx, fgIdx, bkupIdx, wszStartLsn,
                           ref pDataset);
                        // For vdisk sets, a start index of -1 and a count of 0 mean the logs
                        // travel in pLogByVDisk instead. It stays null if no vdisk logs were
                        // found.
                        m_pRestoreIn.nLogBkStartIndex = -1;
                        m_pRestoreIn.nLogBkCount = 0;
                        if (pLogsByVdisk != null)
                        {
                            m_pRestoreIn.pLogByVDisk = pLogsByVdisk;
                            pRestoreIn.pLogByVDisk = pLogsByVdisk;
                        }
                    }

                    // Stream-based is taken from the chosen full backup, and no-log-backup is
                    // forced off.
                    m_pRestoreIn.bStreamBased = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                       bkupIdx].bStreamBased;
                    m_pRestoreIn.bNoLogBackup = false;

                    // NT authentication is forced for the mount, and the value is copied to the
                    // per-database input below.
                    m_pRestoreIn.bMountNTAuth = true;
                    // The AG clone reseed and replica settings go only on the per-database input
                    // pRestoreIn. CopyRestoreDbIn does not copy these fields, so they are not
                    // overwritten there.
                    if (bAgClone)
                    {
                        // The per-database input gets this operation's timestamp, unlike
                        // m_pRestoreIn, which CloneThreadProc stamps later.
                        pRestoreIn.wszTimeStamp = m_strTimeStamp;
                        pRestoreIn.bReseed = true;
                        pRestoreIn.bCloneReplica = true;

                        pRestoreIn.wszPrimarySvr = m_svrAgent.m_Data.m_strPrimarySvr;
                        pRestoreIn.wszOldSvr = m_svrAgent.m_strInstance;
                        pRestoreIn.bSyncRep = m_svrAgent.m_Data.m_bSyncRep;
                        pRestoreIn.bFailMode = m_svrAgent.m_Data.m_bFailMode;
                        pRestoreIn.bReadableSecondary = m_svrAgent.m_Data.m_bReadableSecondary;

                        // The AG name is also written on the database set, and that set is what
                        // goes to RestoreAll.
                        pDataset.pDBsSet[instIdx].pDbSet[dbIdx].wszAGName = m_svrAgent.m_Data.m_strAgName;
                    }

                    String strDBCCOptions = "";
                    // The DBCC option string and the attach flag both come from configuration.
                    // Neither is among the fields CopyRestoreDbIn copies.
                    SMConfigBase.GetDBCCOptionString(ref strDBCCOptions,
                       ref m_pRestoreIn.bAttachDb);
                    m_pRestoreIn.wszDBCCOptions = strDBCCOptions;

                    // This must run after every m_pRestoreIn field above has been set, because
                    // pRestoreIn receives only the fields listed in CopyRestoreDbIn.
                    CopyRestoreDbIn(m_pRestoreIn, pRestoreIn);

                    // Both lists grow together and are never cleared here, so a second
                    // PrepareClone call on this object would add to the entries of the first.
                    m_lstDatasetDB.Add(pDataset.pDBsSet[instIdx].pDbSet[dbIdx]);
                    m_lstRstDbIn.Add(pRestoreIn);
                    // m_pRestoreDbSet ends up pointing at the last prepared database.
                    // CloneThreadProc restores only that one.
                    m_pRestoreDbSet = pDataset.pDBsSet[instIdx].pDbSet[dbIdx];
                    // The AG name is set even for a standard clone, where it takes whatever the
                    // agent's settings hold.
                    m_pRestoreDbSet.wszAGName = m_svrAgent.m_Data.m_strAgName;
                }//for (int k = 0; k < i; k++)
            }
            catch (Exception ex)
            {
                // Any exception, including a missing key or an index out of range, becomes false
                // here with no message. The caller then throws its generic clone error.
                return false;
            }
            return true;
        }

        /// <summary>
        /// For non-vdisk sets, the database must be in m_htNewDBs and the instance must match the
        /// clone target, compared without regard to case. For vdisk sets, some selected database's
        /// instance leaf must match the target. For a standard clone that has a configured clone
        /// database, that database's name must match as well.
        /// </summary>
        private bool IsValidRestoreDataSet(SmSqlDataSetInstances pDataset,
                               UInt32 instIdx,
                               UInt32 dbIdx,
                               UInt32 fgIdx,
                               UInt32 bkupIdx, bool bAgClone)
        {
            // Both start from the configured clone instance. GetInstanceLeaf then replaces
            // strTargetServer by ref with its instance leaf.
            String strTargetServer = m_svrAgent.m_Data.m_strCloneInst;
            String strDbName = m_svrAgent.m_Data.m_strCloneDb;
            SmSqlSrvName.GetInstanceLeaf(m_svrAgent.m_Data.m_strCloneInst, false,
               ref strTargetServer);
            String strTargetDB = m_svrAgent.m_Data.m_strCloneDb;
            if (pDataset.pDBsSet[instIdx].bByVdisk == false)
            {
                // The name is lowercased so the lookup matches the lowercase keys in m_htNewDBs.
                String newdbName = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].wszDbName.ToLower();
                if (!m_htNewDBs.ContainsKey(newdbName))
                {
                    return false;
                }
                // Here the leaf of the target is compared with the instance's stored wszServer as
                // it is, without taking its leaf, and the comparison ignores case.
                if (String.Compare(strTargetServer, pDataset.pDBsSet[instIdx].wszServer, true) !=
                   0)
                {
                    return false;
                }
            }
            else
            {
                bool bFound = false;
                // Only databases present in m_htNewDBs are tested, and the loop stops at the first
                // match.
                for (int iLoop = 0; iLoop < (uint)pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[
                   fgIdx].pFullSet[bkupIdx].pByVdiskSet.cByVdiskDbs; iLoop++)
                {
                    String dbName = pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                       bkupIdx].pByVdiskSet.ppwszDbName[iLoop].ToLower();
                    if (m_htNewDBs.ContainsKey(dbName))
                    {
                        // Starts as the full instance name, which GetInstanceLeaf then replaces by
                        // ref with its leaf for the comparison.
                        String strInstance =
                           pDataset.pDBsSet[instIdx].pDbSet[dbIdx].pFGSet[fgIdx].pFullSet[
                           bkupIdx].pByVdiskSet.ppwszInstance[iLoop];
                        SmSqlSrvName.GetInstanceLeaf(pDataset.pDBsSet[instIdx].pDbSet[
                           dbIdx].pFGSet[fgIdx].pFullSet[bkupIdx].pByVdiskSet.ppwszInstance[
                           iLoop], false, ref strInstance);
                        // When neither clone database name is set, the instance match alone is
                        // enough, just as it is for an AG clone.
                        if (bAgClone ||
                           (String.IsNullOrEmpty(strTargetDB) && String.IsNullOrEmpty(strDbName))
                           )
                        {
                            // AG or no clone database configured: a matching instance leaf is
                            // enough.
                            if (String.Compare(strTargetServer, strInstance, true) == 0)
                            {
                                //AG Clone.
                                bFound = true;
                            }
                        }
                        else if ((String.Compare(strTargetServer, strInstance, true) == 0) &&
                                   (String.Compare(dbName, strDbName, true) == 0))
                        {
                            //standard clone.specific instance and database selected.
                            bFound = true;
                        }
                    }
                    if (bFound)
                        break;
                }
                return bFound;
            }
            // Reached only for a non-vdisk set that passed both the name and the instance checks.
            return true;
        }

        // Set the userCancel flag = true on user click cancel button.
        public void SetUserCancel()
        {
            // The flag is set before the service call, so it stays set even if CancelOperation
            // throws. Each thread procedure resets it at its start.
            try
            {
                m_bUserCancel = true;
                if (m_svrAgent != null)
                {
                    // The cancel request goes to the service's admin interface, which can cancel
                    // the running operation.
                    m_svrAgent.ServiceProvider.admin.CancelOperation();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cancel operation failed.\nDetails : " + ex.Message,
                    SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Start work on separate thread for Delete operation.
        public void StartDelete3(
              SmSqlBackupIn pDeleteIn, bool bRstSnapRetentInExcessOf, float fKeep, bool bPreview,
              SmSqlSnapshotDeletePreviewList ppDelPreviewSnapInfo, SMSQLDelStatusDlg dlg)
        {
            try
            {
                // The delete inputs are stored for DeleteBackupThreadProc, and the delete dialog
                // becomes the target of OperationDeleteEnd.
                m_bRstSnapRetentInExcessOf = bRstSnapRetentInExcessOf;
                m_pDeleteIn = pDeleteIn;
                m_fKeep = fKeep;
                m_bPreview = bPreview;
                m_pDelPreviewSnapList = ppDelPreviewSnapInfo;
                m_delStatus = dlg;

                ThreadStart thDelegate = new ThreadStart(DeleteBackupThreadProc);
                m_Thread = new Thread(thDelegate);
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while implementing the delete backup routine." +
                                "\nDetails : " + ex.Message,
                           SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }//StartDelete()

        public void DeleteBackupThreadProc()
        {
            try
            {
                try
                {
                    SMSQLActiveOperations.SetActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                m_bUserCancel = false;
                // Service notifications still go to the status dialog m_dlgStatus, while the end
                // of the delete is reported to m_delStatus.
                m_svrAgent.m_Eventhandler.m_dlgStatus = m_dlgStatus;//For backup purpose
                m_svrAgent.m_Provider.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;

                if (m_svrAgent != null)
                {
                    // The delete input is stamped with the constructor's timestamp. The same
                    // timestamp is also passed as an argument to DeleteBackup.
                    m_pDeleteIn.wszTimeStamp = m_strTimeStamp;
                    // A negative keep value means the delete is driven by the given backup input
                    // with a keep count of 0. Otherwise retention by keep count is used and no
                    // backup input is passed.
                    if (m_fKeep < 0)
                    {
                        // Example: m_fKeep -1 sends the input with keep 0, while m_fKeep 3 sends
                        // null with keep 3. The preview list from the service replaces
                        // m_pDelPreviewSnapList in both cases.
                        m_svrAgent.m_Provider.delete.DeleteBackup(m_pDeleteIn, 0f,
                           m_bRstSnapRetentInExcessOf, m_strTimeStamp, m_bPreview,
                           out m_pDelPreviewSnapList);
                    }
                    else
                    {
                        m_svrAgent.m_Provider.delete.DeleteBackup(null, m_fKeep,
                              m_bRstSnapRetentInExcessOf, m_strTimeStamp, m_bPreview,
                              out m_pDelPreviewSnapList);
                    }

                    // The preview list is handed to the delete dialog before its end is reported,
                    // so the dialog can use it when it ends.
                    m_delStatus.m_pDelPreviewSnapList = m_pDelPreviewSnapList;
                    OperationDeleteEnd(false, true);
                    // There is a two-second pause after the end is reported and before the restore
                    // view is refreshed.
                    Thread.Sleep(2000);
                    SMSQLNotificationHandler.Notify(SMSQLNotificationType.RST, m_svrAgent.m_strServer);                   
                }
                else
                {
                    OperationDeleteEnd(true, true);
                    MessageBox.Show("Invalid SnapManager for SQL Server interface pointer.",
                              SMSQLResources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The finally block still runs after this return.
                return;
            }
            catch (Exception ex)
            {
                bool show_gui_status = true;
                // The end is reported as failed before the error is examined, so the dialog leaves
                // its running state even when no message is shown.
                OperationDeleteEnd(true, true);
                uint nErrorCode = 0;
                // Fills nErrorCode from the exception. The code then chooses whether a dialog is
                // shown and which caption it gets.
                SMSQLErrorHandler.FormatAttributes(ex, ref nErrorCode);
                // Errors for an invalid scheduler Windows account are not shown in a dialog.
                if (SMSQLErrorCode.E_SMSCHED_INVALID_WIN32_ACCOUNT == nErrorCode)
                {
                    show_gui_status = false;
                }

                String strMsgBoxCaption = "An error occured while deleting backups.";
                if (m_bPreview == true)
                {
                    strMsgBoxCaption = "An error occured while previewing backup deletion.";
                    uint err2 = nErrorCode;
                    // On preview, a "no snapshot" error together with an empty preview list is
                    // reported as "nothing found" rather than as a failure.
                    if (err2 == SMSQLErrorCode.E_SSEC_NO_SNAPSHOT_FOUND)
                    {
                        // The "nothing found" caption needs both the no-snapshot code and an empty
                        // list on the delete dialog.
                        bool b1 = IsPreviewListEmpty();
                        if (b1 == true)
                        {
                            strMsgBoxCaption = "The snapshot preview list is empty. The requested backups were not found.";
                        }
                    }
                }

                if (show_gui_status == true)
                {
                    // The same exception is prompted under the caption chosen above.
                    SMSQLHResult.PromptException(ex, strMsgBoxCaption);
                }
            }
            finally
            {
                try
                {
                    m_svrAgent.m_Provider.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    SMSQLActiveOperations.SetInActive(m_svrAgent.m_strServer);
                }
                catch (Exception ex)
                {
                    // Unlike the other thread procedures, a failure to mark the server inactive is
                    // shown to the user here.
                    MessageBox.Show(ex.Message, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns false when there is no delete dialog. It returns true when the dialog's preview
        /// list is null or has no entries.
        /// </summary>
        public bool IsPreviewListEmpty()
        {
            bool bIsEmpty = false;
            if (m_delStatus != null)
            {
                if (m_delStatus.m_pDelPreviewSnapList == null)
                {
                    bIsEmpty = true;
                }
                else if (0 >= m_delStatus.m_pDelPreviewSnapList.cwDelSnapShotPreviewCount)
                {
                    bIsEmpty = true;
                }
            }
            return bIsEmpty;
        }

        // Status Dialog cancel handling.
        public void OperationDeleteEnd(bool bFailed, bool bPost)
        {
            // Null-safe, unlike OperationEnd. Without a delete dialog the end of the delete is
            // reported nowhere.
            if (m_delStatus != null)
            {
                m_delStatus.OnOperationEnd(bFailed, bPost);
            }
        }

        /////////////////////////////////////////////////////////
        // SM-SQL Output Text Handling
        private const int NOTIFY_SETTEXT = 150;

        //Agent Async.
        public SMSQLAgent m_svrAgentMMC;
        /// <summary>
        /// The constructor sets both agent fields to the same agent. The thread procedures use this
        /// one.
        /// </summary>
        public SMSQLAgent m_svrAgent;
        /// <summary>
        /// Set only during QueueDeferredIntegrityVerificationJob and null at other times.
        /// </summary>
        public SmSqlJobClient m_jobClient = null;
        public SMSQLStatusDlg m_dlgStatus;
        /// <summary>
        /// Set once by the constructor and used to stamp the configuration, clone and delete
        /// inputs.
        /// </summary>
        public String m_strTimeStamp = null;
        //status
        private bool m_bUserCancel = false;

        //Restore Async.
        public SmSqlRestoreDbIn m_pRestoreIn = null;
        /// <summary>
        /// After PrepareClone this points at the last prepared database set, so it is the set that
        /// CloneThreadProc restores.
        /// </summary>
        public SmSqlDataSetDatabase m_pRestoreDbSet = null;

        //Configure Async.
        public SmSqlConfigIn m_pCfgIn = null;
        /// <summary>
        /// Configuration inputs are held here between StartConfig and ConfigureThreadProc.
        /// </summary>
        public SmSqlInstances m_pNewSvr = null;
        public SmSqlInstances m_pDBs = null;
        public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs = null;
        public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs = null;


        //matching drive letters
        public SmLunList m_pVldList = null;

        //Backup async
        public SmSqlBackupIn m_pBkInfo = null;

        //Clone async
        public SmSqlInstances m_pDelCloneInstances = null;
        /// <summary>
        /// Parallel ID arrays for delete and split clone. Index k of one pairs with index k of the
        /// other.
        /// </summary>
        public int[] m_nServer = null;
        public int[] m_nDB = null;
        public Hashtable m_htNewDBs = null;
        public bool m_bTerminateConnection = false;

        //recovery flag for '-recovery;' option
        public bool[] m_pbRecovery = { true, true, true, true, true, true, true, true, true, true };

        /// <summary>
        /// Starts empty. PrepareClone then falls back to wszNewServer from the restore input unless
        /// a caller supplies a non-empty list.
        /// </summary>
        public List<string> m_lstNewSqlServerInstances = new List<string>();

        public SMSQLDelStatusDlg m_delStatus = null;

        public SmSqlBackupIn m_pDeleteIn = null;
        private int m_nDelType = 0;
        /// <summary>
        /// A negative value selects the input-driven delete, and zero or more is used as the keep
        /// count.
        /// </summary>
        private float m_fKeep = 0;
        private bool m_bPreview = false;
        /// <summary>
        /// Receives the service's preview list by out and is then copied to the delete dialog.
        /// </summary>
        public SmSqlSnapshotDeletePreviewList m_pDelPreviewSnapList;
        public bool m_bRstSnapRetentInExcessOf = false;
    }
}
