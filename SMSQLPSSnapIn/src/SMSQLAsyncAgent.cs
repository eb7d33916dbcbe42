/*
 * Runs a backup, verification, restore or configuration import on a worker thread while the
 * cmdlet's own thread relays the worker's output. The worker calls WriteObject, which pushes a
 * message onto the shared static SMSQLMsgQueue and signals its evtSync event. The cmdlet thread
 * loops on ProcessMessages, which waits on that event, pops the pending messages and writes them
 * to the PowerShell pipeline, keeping Cmdlet output calls on the pipeline thread. Each thread
 * procedure pushes the terminate message in its finally block, which makes ProcessMessages return
 * false and ends the loop. bErrorInJob and m_bUserCancel are set by the worker and read by the
 * caller after the loop.
 */
using GaldaLor.SnapManager.SMSQLServices;
using SMFW;
using SMSQLClientCommon;
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Threading;

namespace SMSQLPSSnapIn
{
	public class SMSQLAsyncAgent
	{
		/// <summary>
		/// Worker thread created by the Start methods; each call replaces the previous reference.
		/// </summary>
		public Thread m_Thread;

		public SMSQLPSAgent m_svrAgent;

		public SMSQLAsyncInvoker invoker;

		/// <summary>
		/// Reset to false when a thread procedure begins, and set to true only when a queued
		/// verification job ends with cancelled status.
		/// </summary>
		public bool m_bUserCancel;

		/// <summary>
		/// Set by the worker on any reported failure and read by SMSQLAsyncInvoker.StartInvoke
		/// after the message loop to choose between a success message and an error record; nothing
		/// here resets it.
		/// </summary>
		public bool bErrorInJob;

		public Cmdlet cmd;

		/// <summary>
		/// When false, WriteToOutputPipe drops input and result objects, so only text messages
		/// reach the pipeline; StartInvoke copies it from the invoker before the worker starts.
		/// </summary>
		public bool apicontext;

		public SmLunList m_pVldList;

		public SMSQLAsyncAgent(SMSQLPSAgent svrAgent, Cmdlet cmdlet, SMSQLAsyncInvoker asyncInvoker)
		{
			m_svrAgent = svrAgent;
			cmd = cmdlet;
			invoker = asyncInvoker;
		}

		/// <summary>
		/// Runs on the cmdlet thread and returns true to keep the caller's loop going, false once
		/// the terminate message is seen. Example: a pop of ["Copying", resultObj, TERMINATE]
		/// writes the string and the object, then returns false; anything after the marker in the
		/// same batch is not written.
		/// </summary>
		public bool ProcessMessages()
		{
			cmd.WriteDebug("Waiting for Callback messages from SMSQL Server");
			SMSQLMsgQueue.evtSync.WaitOne();
			object[] array = SMSQLMsgQueue.Pop();
			// An empty pop only means the caller should wait again, so it returns true.
			if (array == null || array.Length <= 0)
			{
				cmd.WriteDebug("Message queue pop returned null/empty results");
				return true;
			}
			for (int i = 0; i < array.Length; i++)
			{
				object obj = array[i];
				if (obj == null)
				{
					continue;
				}
				if (obj is string)
				{
					string text = obj as string;
					if (!string.IsNullOrEmpty(text))
					{
						// String == compares content, so any string equal to the marker ends the
						// loop.
						if (text == SMSQLMsgQueue._TERMINATE_MSG)
						{
							return false;
						}
						cmd.WriteObject(text);
					}
				}
				else
				{
					cmd.WriteObject(obj);
					cmd.WriteDebug("writing object to out pipe");
				}
			}
			cmd.WriteDebug("Got a call back message from SMSQL Server");
			return true;
		}

		/// <summary>
		/// Queues an input or result object for the pipeline only in API context; null is ignored
		/// and every exception is swallowed, so echoing output cannot fail the job.
		/// </summary>
		public void WriteToOutputPipe(object smObj)
		{
			try
			{
				if (smObj == null || !apicontext)
				{
					return;
				}
				WriteObject(smObj);
			}
			catch (Exception)
			{
			}
			catch
			{
			}
		}

		/// <summary>
		/// Called on the cmdlet thread; returns true as soon as the worker starts, not when the
		/// backup ends. The apartment state has to be set before Start, because SetApartmentState
		/// throws on a thread that has already started.
		/// </summary>
		public bool StartBackup()
		{
			try
			{
				ThreadStart start = BackupThreadProc;
				m_Thread = new Thread(start);
				m_Thread.SetApartmentState(ApartmentState.STA);
				m_Thread.Start();
				return true;
			}
			catch (Exception ex)
			{
				bErrorInJob = true;
				cmd.WriteObject("An Error occurred while invoking the SnapManager for SQL Cmdlet [new-backup]\nDetails : " + SMSQLErrorHandler.Format(ex));
				cmd.WriteDebug(string.Concat("An Error occurred while invoking the SnapManager for SQL Cmdlet [new-backup]\nDetails : ", SMSQLErrorHandler.FormatEx(ex)));
				// ThrowTerminatingError does not return, so the caller never enters its message
				// loop and no terminate message is needed on this path.
				cmd.ThrowTerminatingError(new ErrorRecord(ex, "Error invoking [new-backup]", ErrorCategory.OpenError, cmd));
				return false;
			}
			finally
			{
				cmd.WriteDebug("Exiting SMSQLAysncAgent::StartBackup.");
			}
		}

		/// <summary>
		/// Same start pattern as StartBackup, with VerifyThreadProc as the worker.
		/// </summary>
		public bool StartBackupVerification()
		{
			try
			{
				ThreadStart start = VerifyThreadProc;
				m_Thread = new Thread(start);
				m_Thread.SetApartmentState(ApartmentState.STA);
				m_Thread.Start();
				return true;
			}
			catch (Exception ex)
			{
				bErrorInJob = true;
				cmd.WriteObject("An Error occurred while invoking the SnapManager for SQL Cmdlet [verify-backup]\nDetails : " + SMSQLErrorHandler.Format(ex));
				cmd.WriteDebug(string.Concat("An Error occurred while invoking the SnapManager for SQL Cmdlet [verify-backup]\nDetails : ", SMSQLErrorHandler.FormatEx(ex)));
				cmd.ThrowTerminatingError(new ErrorRecord(ex, "Error invoking [verify-backup]", ErrorCategory.OpenError, cmd));
				return false;
			}
			finally
			{
				cmd.WriteDebug("Exiting SMSQLAysncAgent::StartBackupVerification");
			}
		}

		/// <summary>
		/// Same start pattern as StartBackup, with RestoreThreadProc as the worker.
		/// </summary>
		public bool StartRestore()
		{
			try
			{
				cmd.WriteDebug("SMSQLAysncAgent::StartResore: [processing]");
				ThreadStart start = RestoreThreadProc;
				m_Thread = new Thread(start);
				m_Thread.SetApartmentState(ApartmentState.STA);
				m_Thread.Start();
				return true;
			}
			catch (Exception ex)
			{
				bErrorInJob = true;
				cmd.WriteObject("An Error occurred while invoking the SnapManager for SQL Cmdlet [restore-backup]\nDetails : " + SMSQLErrorHandler.Format(ex));
				cmd.WriteDebug(string.Concat("An Error occurred while invoking the SnapManager for SQL Cmdlet [restore-backup]\nDetails : ", SMSQLErrorHandler.FormatEx(ex)));
				cmd.ThrowTerminatingError(new ErrorRecord(ex, "Error invoking [restore-backup]", ErrorCategory.OpenError, cmd));
				return false;
			}
			finally
			{
				cmd.WriteDebug("SMSQLAysncAgent::StartResore: [completed]");
			}
		}

		/// <summary>
		/// Same start pattern as StartBackup, with ConfigureThreadProc as the worker.
		/// </summary>
		public bool StartConfig()
		{
			try
			{
				cmd.WriteDebug("SMSQLAysncAgent::StartConfig: [processing]");
				ThreadStart start = ConfigureThreadProc;
				m_Thread = new Thread(start);
				m_Thread.SetApartmentState(ApartmentState.STA);
				m_Thread.Start();
				return true;
			}
			catch (Exception ex)
			{
				bErrorInJob = true;
				cmd.WriteObject("An Error occurred while invoking the SnapManager for SQL Cmdlet [import-config]\nDetails : " + SMSQLErrorHandler.Format(ex));
				cmd.WriteDebug(string.Concat("An Error occurred while invoking the SnapManager for SQL Cmdlet [import-conifg]\nDetails : ", SMSQLErrorHandler.FormatEx(ex)));
				cmd.ThrowTerminatingError(new ErrorRecord(ex, "Error invoking [import-config]", ErrorCategory.OpenError, cmd));
				return false;
			}
			finally
			{
				cmd.WriteDebug("SMSQLAysncAgent::StartConfig: [completed]");
			}
		}

		/// <summary>
		/// Called from the worker thread. Push comes before Set so the woken cmdlet thread finds
		/// the message; null is ignored and failures are swallowed, so a lost message does not
		/// abort the job.
		/// </summary>
		public void WriteObject(object msg)
		{
			try
			{
				if (msg != null)
				{
					SMSQLMsgQueue.Push(msg);
					SMSQLMsgQueue.evtSync.Set();
				}
			}
			catch (Exception)
			{
			}
			catch
			{
			}
		}

		/// <summary>
		/// Submits the verification to the server's job queue and blocks until the job finishes,
		/// relaying queue status lines while it waits. Throws when any argument is null or when the
		/// job's HRResult is neither 0 nor 1.
		/// </summary>
		private void QueueDeferredIntegrityVerificationJob(string sqlInstance, SmSqlJobClient jobClient, SmSqlBackupIn backupInput)
		{
			if (sqlInstance == null || jobClient == null || backupInput == null)
			{
				throw new ArgumentNullException("one or more null input arguement in QueueDeferredIntegrityVerificationJob");
			}
			int num = 0;
			string text = string.Empty;
			string[] detailedQueuedJobStatus = null;
			try
			{
				jobClient.RunDeferredVerification(sqlInstance, backupInput);
				// The log interval is in seconds and is turned into milliseconds for the waits;
				// for example 30 gives 30000 ms.
				num = jobClient.QueueService.GetDetailedJobStatusLogInterval() * 1000;
				// The first wait uses 0, so a job that can start at once writes no status; later
				// waits use the full interval, with a round of status lines after each wait that
				// returns false.
				int timeout = 0;
				while (!jobClient.WaitToExecute(timeout))
				{
					timeout = num;
					detailedQueuedJobStatus = jobClient.GetDetailedQueuedJobStatus();
					if (detailedQueuedJobStatus == null)
					{
						continue;
					}
					string[] array = detailedQueuedJobStatus;
					foreach (string text2 in array)
					{
						if (text2 != null)
						{
							WriteObject(text2);
						}
					}
				}
				// Once the job runs, waits for completion in interval-sized slices until
				// WaitToComplete returns true.
				do
				{
				}
				while (!jobClient.WaitToComplete(num));
				// Cancellation is recorded before the result check, so the flag is set even when
				// the cancelled job also reports a failing HRResult and the method throws.
				if (jobClient.Job.JobStatus == SMJobStatus.SMJobStatusCancelled)
				{
					m_bUserCancel = true;
				}
				// HRResult 0 and 1 both count as success; any other value becomes an exception
				// carrying the job ID, which VerifyThreadProc's catch reports.
				if (jobClient.Job.HRResult != 0 && jobClient.Job.HRResult != 1)
				{
					text = $"Verification Only Job [JobID={jobClient.Job.JobID}] is failed. {jobClient.Job.ErrorDescription}";
					throw new Exception(text);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Worker entry for StartBackup. Every path, the null-input return included, passes through
		/// the finally block, which detaches the notification handler and pushes the terminate
		/// message; without that push the cmdlet thread would stay blocked in ProcessMessages.
		/// </summary>
		public void BackupThreadProc()
		{
			try
			{
				if (invoker.m_BackupInfo == null)
				{
					WriteObject("Error: Backup Input Information is null/empty");
					bErrorInJob = true;
					return;
				}
				m_bUserCancel = false;
				m_svrAgent.m_Eventhandler.cmd = cmd;
				m_svrAgent.m_PSPrvdr.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;
				WriteToOutputPipe(invoker.m_BackupInfo);
				SmSqlBackupResults backupResultsOut = null;
				// Runs on this worker thread; the results are echoed only in API context and only
				// when the call returns them.
				m_svrAgent.m_PSPrvdr.backup.Backup(invoker.m_BackupInfo, out backupResultsOut);
				if (backupResultsOut != null)
				{
					WriteToOutputPipe(backupResultsOut);
				}
				WriteObject("Please check the SnapManager Reports for more details.\n");
			}
			catch (Exception ex)
			{
				WriteToOutputPipe(ex);
				bErrorInJob = true;
				WriteObject("An Error occurred in the backup process.Please verify the results.\nDetails : " + SMSQLErrorHandler.Format(ex));
			}
			finally
			{
				m_svrAgent.m_PSPrvdr.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
				SMSQLMsgQueue.Push(SMSQLMsgQueue._TERMINATE_MSG);
				SMSQLMsgQueue.evtSync.Set();
			}
		}

		/// <summary>
		/// Same steps as BackupThreadProc, but the input runs as a deferred verification job of
		/// the server's queue.
		/// </summary>
		public void VerifyThreadProc()
		{
			try
			{
				if (invoker.m_BackupInfo == null)
				{
					WriteObject("Error: Backup Verification Input Information is null/empty");
					bErrorInJob = true;
					return;
				}
				WriteToOutputPipe(invoker.m_BackupInfo);
				m_bUserCancel = false;
				m_svrAgent.m_PSPrvdr.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;
				m_svrAgent.m_Eventhandler.cmd = cmd;
				// The verification waits its turn in the server's verification job queue, where
				// Get-JobStatus, Change-JobPriority and Cancel-Job reach it; its messages come
				// through the provider the handler listens to.
				using (SmSqlJobClient jobClient = new SmSqlJobClient())
				{
					jobClient.ServiceProvider = m_svrAgent.m_PSPrvdr;
					jobClient.Connect(m_svrAgent.Host, SMSQLPSSnapinConfig.GetPSSnapinConfiguration());
					// Any exception from connecting or from the queued job, including a failing
					// job result, lands in the catch below and marks the job as failed.
					QueueDeferredIntegrityVerificationJob(m_svrAgent.strSQLInstance, jobClient, invoker.m_BackupInfo);
				}
				WriteObject("Please check the SnapManager Reports for more details.\n");
			}
			catch (Exception ex)
			{
				WriteToOutputPipe(ex);
				bErrorInJob = true;
				WriteObject("An Error occurred in the backup verification process.Please verify the results.\nDetails : " + SMSQLErrorHandler.Format(ex));
			}
			finally
			{
				m_svrAgent.m_PSPrvdr.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
				SMSQLMsgQueue.Push(SMSQLMsgQueue._TERMINATE_MSG);
				SMSQLMsgQueue.evtSync.Set();
			}
		}

		/// <summary>
		/// Worker entry for StartRestore, following the same subscribe, run, echo and terminate
		/// sequence as BackupThreadProc, with m_RestoreIn and pRestoreDbSet as its inputs.
		/// </summary>
		public void RestoreThreadProc()
		{
			try
			{
				if (invoker.m_RestoreIn == null)
				{
					WriteObject("Error: Restore Input Information is null/empty");
					bErrorInJob = true;
					return;
				}
				WriteToOutputPipe(invoker.m_RestoreIn);
				WriteToOutputPipe(invoker.pRestoreDbSet);
				m_bUserCancel = false;
				m_svrAgent.m_Eventhandler.cmd = cmd;
				m_svrAgent.m_PSPrvdr.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;
				SmSqlRestoreResult restoreResultsOut = null;
				m_svrAgent.m_PSPrvdr.restore.RestoreAll(invoker.m_RestoreIn, invoker.pRestoreDbSet, out restoreResultsOut);
				WriteToOutputPipe(restoreResultsOut);
				WriteObject("Please check the SnapManager Reports for more details.\n");
			}
			catch (Exception ex)
			{
				WriteToOutputPipe(ex);
				bErrorInJob = true;
				WriteObject("An Error occurred in the Restore process.Please verify the results.\nDetails : " + SMSQLErrorHandler.Format(ex));
			}
			finally
			{
				m_svrAgent.m_PSPrvdr.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
				SMSQLMsgQueue.Push(SMSQLMsgQueue._TERMINATE_MSG);
				SMSQLMsgQueue.evtSync.Set();
			}
		}

		/// <summary>
		/// Worker entry for StartConfig. The configuration is applied first and the inputs are
		/// echoed afterwards; SnapMirror destination settings follow only when the section flags
		/// include the SnapMirror destination bit.
		/// </summary>
		public void ConfigureThreadProc()
		{
			try
			{
				if (invoker.m_pCfgIn == null)
				{
					WriteObject("Error: Configure Input Information is null/empty");
					bErrorInJob = true;
					return;
				}
				m_bUserCancel = false;
				m_svrAgent.m_Eventhandler.cmd = cmd;
				m_svrAgent.m_PSPrvdr.OnNotifyEvent += m_svrAgent.m_Eventhandler.NotifyEventHandler;
				m_svrAgent.m_PSPrvdr.config.SetSmSqlConfig(invoker.m_pDBs, invoker.m_pNewSvr, invoker.m_pOldMDbs, invoker.m_pNewMDbs, invoker.m_pVldList, invoker.m_pCfgIn);
				WriteToOutputPipe(invoker.m_pDBs);
				WriteToOutputPipe(invoker.m_pNewSvr);
				WriteToOutputPipe(invoker.m_pOldMDbs);
				WriteToOutputPipe(invoker.m_pNewMDbs);
				WriteToOutputPipe(invoker.m_pVldList);
				WriteToOutputPipe(invoker.m_pCfgIn);
				WriteObject("Database configuration is completed.\n");
				// Bit test on the flags value, so a section that combines the SnapMirror
				// destination bit with other bits still matches.
				if ((invoker.m_eSection & CONTROL_FILE_SECTION.CONTROL_SECTION_SNAPMIRROR_DEST) == CONTROL_FILE_SECTION.CONTROL_SECTION_SNAPMIRROR_DEST)
				{
					WriteToOutputPipe(invoker.m_commConfig);
					ApplySnapMirrorDestinationSettings(invoker.m_commConfig);
				}
				WriteObject("Please check the SnapManager Reports for more details.\n");
			}
			catch (Exception ex)
			{
				WriteToOutputPipe(ex);
				bErrorInJob = true;
				WriteObject("An Error occurred in the configure process. Please verify the results.\nDetails : " + SMSQLErrorHandler.Format(ex));
			}
			finally
			{
				m_svrAgent.m_PSPrvdr.OnNotifyEvent -= m_svrAgent.m_Eventhandler.NotifyEventHandler;
				SMSQLMsgQueue.Push(SMSQLMsgQueue._TERMINATE_MSG);
				SMSQLMsgQueue.evtSync.Set();
			}
		}

		/// <summary>
		/// Builds one source/destination entry for each SnapMirrored source volume reported by the
		/// server, preferring the destination chosen in the imported configuration, and sends the
		/// whole list to the server in one call.
		/// </summary>
		private void ApplySnapMirrorDestinationSettings(SmwCommonConfigure commConfig)
		{
			// Without selected source/destination pairs there is nothing to apply, and the method
			// returns without a message.
			if (commConfig == null || commConfig.snapMirrorList == null || commConfig.snapMirrorList.pSelectedSrcDestVols == null)
			{
				return;
			}
			SmSqlSnapMirrorVolume[] snapMirrorVolumes = null;
			try
			{
				WriteObject("Getting flexclone volumes ...");
				m_svrAgent.m_PSPrvdr.verify.GetFlexCloneDestVolumes(out snapMirrorVolumes, null, true, true);
			}
			catch (Exception ex)
			{
				// Only this failure sets bErrorInJob; the later failures in this method are
				// reported as messages alone.
				bErrorInJob = true;
				WriteObject("An Error occurred in getting the flexclone destination volumes.\nDetails : " + SMSQLErrorHandler.Format(ex));
				return;
			}
			if (snapMirrorVolumes == null || snapMirrorVolumes.Length == 0)
			{
				WriteObject("There is no SnapMirrored volumes.");
				return;
			}
			SmSqlSnapMirrorVolume smSqlSnapMirrorVolume = null;
			List<SMFW.SmwSrcDestVolume> list = new List<SMFW.SmwSrcDestVolume>();
			WriteObject("Applying selected SnapMirrorred destination volume settings ...");
			try
			{
				for (int i = 0; i < snapMirrorVolumes.Length; i++)
				{
					smSqlSnapMirrorVolume = snapMirrorVolumes[i];
					// Volumes without a full source filer and volume name are skipped and get no
					// entry.
					if (smSqlSnapMirrorVolume == null || smSqlSnapMirrorVolume.SourceFilerVolName == null || smSqlSnapMirrorVolume.SourceFilerVolName.strFilerName == null || smSqlSnapMirrorVolume.SourceFilerVolName.strVolName == null)
					{
						continue;
					}
					bool flag = false;
					foreach (SmwSrcDestVolume1 pSelectedSrcDestVol in commConfig.snapMirrorList.pSelectedSrcDestVols)
					{
						// Names compare case-insensitively through ToLower; only the first
						// selected pair whose source matches is examined, because the break after
						// its destination search ends the foreach.
						if (pSelectedSrcDestVol.strSrcFiler != null && pSelectedSrcDestVol.strSrcVolume != null && smSqlSnapMirrorVolume.SourceFilerVolName.strFilerName.ToLower() == pSelectedSrcDestVol.strSrcFiler.ToLower() && smSqlSnapMirrorVolume.SourceFilerVolName.strVolName.ToLower() == pSelectedSrcDestVol.strSrcVolume.ToLower())
						{
							for (int j = 0; j < smSqlSnapMirrorVolume.DestVolumeList.Count; j++)
							{
								// A selected pair with a null destination filer or volume throws
								// here, which the catch below reports before anything is sent to
								// the server.
								if (smSqlSnapMirrorVolume.DestVolumeList[j].strFilerName.ToLower() == pSelectedSrcDestVol.strDestFiler.ToLower() && smSqlSnapMirrorVolume.DestVolumeList[j].strVolName.ToLower() == pSelectedSrcDestVol.strDestVolume.ToLower())
								{
									SMFW.SmwSrcDestVolume matchedVolume = new SMFW.SmwSrcDestVolume();
									matchedVolume.strSrcFiler = smSqlSnapMirrorVolume.SourceFilerVolName.strFilerName;
									matchedVolume.strSrcVolume = smSqlSnapMirrorVolume.SourceFilerVolName.strVolName;
									matchedVolume.strDestFiler = smSqlSnapMirrorVolume.DestVolumeList[j].strFilerName;
									matchedVolume.strDestVolume = smSqlSnapMirrorVolume.DestVolumeList[j].strVolName;
									matchedVolume.eSnapMirrorState = smSqlSnapMirrorVolume.DestVolumeList[j].eSnapMirrorState;
									matchedVolume.eFlexCloneState = smSqlSnapMirrorVolume.DestVolumeList[j].eFlexCloneState;
									// The count is the number of all destinations of this source,
									// not of the matches.
									matchedVolume.cFlexCloneDestVolumeCount = smSqlSnapMirrorVolume.DestVolumeList.Count;
									list.Add(matchedVolume);
									flag = true;
									break;
								}
							}
							break;
						}
					}
					// With no matching selection, or with a matching source whose chosen
					// destination is not among this volume's destinations, the server's current
					// SelectedDestVolName is used. Example: source filerA/vol1 with destinations
					// [filerB/m1, filerC/m1] and selection FILERA/vol1 to filerC/m1 gives
					// filerC/m1 with count 2, while a selection naming filerD/m1 gives the
					// server's current choice.
					if (!flag)
					{
						SMFW.SmwSrcDestVolume selectedVolume = new SMFW.SmwSrcDestVolume();
						selectedVolume.strSrcFiler = smSqlSnapMirrorVolume.SourceFilerVolName.strFilerName;
						selectedVolume.strSrcVolume = smSqlSnapMirrorVolume.SourceFilerVolName.strVolName;
						selectedVolume.strDestFiler = smSqlSnapMirrorVolume.SelectedDestVolName.strFilerName;
						selectedVolume.strDestVolume = smSqlSnapMirrorVolume.SelectedDestVolName.strVolName;
						selectedVolume.eSnapMirrorState = smSqlSnapMirrorVolume.SelectedDestVolName.eSnapMirrorState;
						selectedVolume.eFlexCloneState = smSqlSnapMirrorVolume.SelectedDestVolName.eFlexCloneState;
						selectedVolume.cFlexCloneDestVolumeCount = smSqlSnapMirrorVolume.DestVolumeList.Count;
						list.Add(selectedVolume);
					}
				}
			}
			catch (Exception ex2)
			{
				WriteObject("An error occurred while constructing the new selected destinastion volume.. Details : " + SMSQLErrorHandler.Format(ex2));
				return;
			}
			try
			{
				// The list is sent together with the agent's server name; on failure the error is
				// written and the success message is skipped.
				m_svrAgent.m_PSPrvdr.verify.SetNewSelectedDestVolumes(list.ToArray(), m_svrAgent.m_strServer);
			}
			catch (Exception ex3)
			{
				WriteObject("An error occurred while setting new selected destinastion volumes.. Details : " + SMSQLErrorHandler.Format(ex3));
				return;
			}
			WriteObject("Imported selected destination volumes have been set successfully.\n");
		}
	}
}
