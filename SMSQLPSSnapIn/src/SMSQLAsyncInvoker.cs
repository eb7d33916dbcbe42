/*
 * Holds the inputs for one backup, verification, restore or configuration import and runs it
 * through an SMSQLAsyncAgent. Callers fill the inputs through the Set methods and set apicontext,
 * then call StartInvoke. StartInvoke creates the agent, starts its worker thread and drains
 * messages on the cmdlet thread until the worker's terminate message arrives. The agent's
 * bErrorInJob then decides between a success message and a non-terminating error record, and sets
 * the return value.
 */
using GaldaLor.SnapManager.SMSQLServices;
using System;
using System.Management.Automation;

namespace SMSQLPSSnapIn
{
	public class SMSQLAsyncInvoker
	{
		/// <summary>
		/// StartInvoke copies this into the agent, so it must be set before that call.
		/// </summary>
		public bool apicontext;

		public SMSQLPSAgent m_Agent;

		public SMSQLAsyncAgent m_svrAsyncAgent;

		public Cmdlet cmd;

		public SmSqlBackupIn m_BackupInfo;

		public SmSqlRestoreIn m_RestoreIn;

		public SmSqlDataSetDatabases pRestoreDbSet;

		public SmSqlConfigIn m_pCfgIn;

		public SmSqlInstances m_pNewSvr;

		/// <summary>
		/// Holds the instance set passed as pOldSvr; it is the first argument to SetSmSqlConfig.
		/// </summary>
		public SmSqlInstances m_pDBs;

		public SmSqlSnapInfosMultiDbPerDisk m_pOldMDbs;

		public SmSqlSnapInfosMultiDbPerDisk m_pNewMDbs;

		public SmLunList m_pVldList;

		/// <summary>
		/// Flags that ConfigureThreadProc tests to decide whether SnapMirror destination settings
		/// are applied.
		/// </summary>
		public CONTROL_FILE_SECTION m_eSection;

		public SmwCommonConfigure m_commConfig;

		/// <summary>
		/// Picks the branch in StartInvoke; a value other than backup, verify, restore or config
		/// starts no worker.
		/// </summary>
		public SmTaskType task = SmTaskType.unknown;

		public SMSQLAsyncInvoker(SMSQLPSAgent svrAgent, Cmdlet cmdlet, SmTaskType taskType)
		{
			m_Agent = svrAgent;
			cmd = cmdlet;
			task = taskType;
		}

		public void SetConfigInputData(SmSqlInstances pOldSvr, SmSqlInstances pNewSvr, SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs, SmSqlConfigIn pCfgIn, SmLunList pVldList, CONTROL_FILE_SECTION eSection, SmwCommonConfigure commConfig)
		{
			m_pDBs = pOldSvr;
			m_pNewSvr = pNewSvr;
			m_pOldMDbs = pOldMDbs;
			m_pNewMDbs = pNewMDbs;
			m_pCfgIn = pCfgIn;
			m_pVldList = pVldList;
			m_eSection = eSection;
			m_commConfig = commConfig;
		}

		public void SetBackupInputData(SmSqlBackupIn backupIn)
		{
			m_BackupInfo = backupIn;
		}

		/// <summary>
		/// Verification reuses m_BackupInfo, so this method and SetBackupInputData overwrite each
		/// other's input.
		/// </summary>
		public void SetBackupVerificationInputData(SmSqlBackupIn verIn)
		{
			m_BackupInfo = verIn;
		}

		/// <summary>
		/// Fills m_RestoreIn and pRestoreDbSet, the inputs that RestoreThreadProc reads.
		/// </summary>
		public void SetBackupVerificationInputData(SmSqlRestoreIn rstIn, SmSqlDataSetDatabases smSqlDataSetDatabase)
		{
			m_RestoreIn = rstIn;
			pRestoreDbSet = smSqlDataSetDatabase;
		}

		public void DisplayBackupIn()
		{
		}

		public void DisplayBackupVerificationIn()
		{
		}

		public void DisplayRestoreIn()
		{
		}

		public void LoadInvoker()
		{
		}

		/// <summary>
		/// Returns true only when the worker reported no error. Example: a backup whose server call
		/// throws sets bErrorInJob in the worker, the loop ends on the terminate message,
		/// WriteError is issued and false is returned. A task matching none of the four branches
		/// returns true.
		/// </summary>
		public bool StartInvoke()
		{
			try
			{
				m_svrAsyncAgent = new SMSQLAsyncAgent(m_Agent, cmd, this);
				m_svrAsyncAgent.apicontext = apicontext;
				if (task == SmTaskType.backup)
				{
					cmd.WriteObject("Invoking backup...");
					m_svrAsyncAgent.StartBackup();
					// Blocks the cmdlet thread until ProcessMessages sees the terminate message;
					// the worker's pipeline output is written inside this loop.
					while (m_svrAsyncAgent.ProcessMessages())
					{
					}
					if (!m_svrAsyncAgent.bErrorInJob)
					{
						cmd.WriteObject("The new-backup cmdlet has completed processing successfully.");
					}
					else
					{
						cmd.WriteError(new ErrorRecord(new Exception("The new-backup has completed with errors."), "Error: new-backup", ErrorCategory.InvalidResult, cmd));
					}
				}
				else if (task == SmTaskType.verify)
				{
					cmd.WriteObject("Invoking backup verification...");
					m_svrAsyncAgent.StartBackupVerification();
					while (m_svrAsyncAgent.ProcessMessages())
					{
					}
					if (!m_svrAsyncAgent.bErrorInJob)
					{
						cmd.WriteObject("The verify-backup cmdlet has completed processing successfully.");
					}
					else
					{
						cmd.WriteError(new ErrorRecord(new Exception("The verify-backup has completed with errors."), "Error: verify-backup", ErrorCategory.InvalidResult, cmd));
					}
				}
				else if (task == SmTaskType.restore)
				{
					cmd.WriteObject("Invoking restore...");
					m_svrAsyncAgent.StartRestore();
					while (m_svrAsyncAgent.ProcessMessages())
					{
					}
					if (!m_svrAsyncAgent.bErrorInJob)
					{
						cmd.WriteObject("The restore-backup cmdlet has completed processing successfully.");
					}
					else
					{
						cmd.WriteError(new ErrorRecord(new Exception("The restore-backup has completed with errors."), "[Error: restore-backup]", ErrorCategory.InvalidResult, cmd));
					}
				}
				else if (task == SmTaskType.config)
				{
					cmd.WriteObject("Invoking config...");
					m_svrAsyncAgent.StartConfig();
					while (m_svrAsyncAgent.ProcessMessages())
					{
					}
					if (!m_svrAsyncAgent.bErrorInJob)
					{
						cmd.WriteObject("The import-config cmdlet has completed processing successfully.");
					}
					else
					{
						cmd.WriteError(new ErrorRecord(new Exception("The import-config has completed with errors."), "[Error: import-config]", ErrorCategory.InvalidResult, cmd));
					}
				}
				return !m_svrAsyncAgent.bErrorInJob;
			}
			catch (Exception ex)
			{
				// Reached when creating or starting the agent throws, including the terminating
				// error raised by a Start method; the failure is reported three ways and false is
				// returned.
				cmd.WriteObject("An exception has occurred while invoking the SnapManager for SQL Server.\nDetails : " + SMSQLClientCommon.SMSQLErrorHandler.Format(ex));
				cmd.WriteDebug("An exception has occurred while invoking the SnapManager for SQL Server.\nDetails : " + SMSQLClientCommon.SMSQLErrorHandler.FormatEx(ex));
				cmd.WriteError(new ErrorRecord(new Exception("An unexpected error occurred in the SnapManager cmdlet while invoking SnapManager Server.\nDetails : " + SMSQLClientCommon.SMSQLErrorHandler.Format(ex)), "Error invoking SnapManager Server", ErrorCategory.InvalidOperation, cmd));
				return false;
			}
		}
	}
}
