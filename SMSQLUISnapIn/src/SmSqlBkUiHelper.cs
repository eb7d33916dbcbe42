/*
 * Fills a WinForms combo box with remote retention type choices from SmRetentionTypeHelper and
 * preselects "Daily". The two methods differ only in which list they request. Failures are shown
 * through SMSQLErrorHandler with an OK button and exclamation icon rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
	public class SmSqlBkUiHelper
	{
		public static void LoadRemoteRetentionTypes(ComboBox comboRemoteMgmtGroup)
		{
			try
			{
				// A null combo box is silently skipped and no error is shown.
				if (comboRemoteMgmtGroup == null)
					return;
				// Clearing before AddRange keeps repeated calls from duplicating the entries.
				comboRemoteMgmtGroup.Items.Clear();
				comboRemoteMgmtGroup.Items.AddRange(SmRetentionTypeHelper.RemoteRetentionTypes().ToArray());
				comboRemoteMgmtGroup.SelectedItem = "Daily";
			}
			catch (Exception exception)
			{
				SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading remote retention types", exception, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			catch
			{
				SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading remote retention types", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
		}

		public static void LoadRemoteRetentionTypesForDeferredVerification(ComboBox comboRemoteMgmtGroup)
		{
			try
			{
				if (comboRemoteMgmtGroup == null)
					return;
				comboRemoteMgmtGroup.Items.Clear();
				// Uses the deferred-verification list. All other steps match
				// LoadRemoteRetentionTypes.
				comboRemoteMgmtGroup.Items.AddRange(SmRetentionTypeHelper.RemoteRetentionTypesForDeferredVerification().ToArray());
				comboRemoteMgmtGroup.SelectedItem = "Daily";
			}
			catch (Exception exception)
			{
				SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading remote retention types", exception, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			catch
			{
				SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading remote retention types", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
		}
	}
}
