/*
 * Converts between the remote retention enum and its text names, and checks text against the
 * accepted names, ignoring case. It also builds snapshot names from the prefix and suffix fields
 * of SMSQLKeyStringsBase. Text-to-enum conversion falls back to Daily, so validate first when an
 * unknown name must be rejected.
 */
using System.Collections.Generic;
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
	public static class SmRetentionTypeHelper
	{
		/// <summary>
		/// Any enum value not listed below returns an empty string. The SMSQL values map to
		/// lower-case smsql_ names while the others are capitalised, e.g. SMSQLWeekly gives
		/// smsql_weekly and Weekly gives Weekly.
		/// </summary>
		public static string RemoteRetentionType(EnumRemoteRetentionType type)
		{
			string result = string.Empty;
			if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_Daily)
			{
				result = "Daily";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_Hourly)
			{
				result = "Hourly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_Monthly)
			{
				result = "Monthly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLDaily)
			{
				result = "smsql_daily";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLHourly)
			{
				result = "smsql_hourly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLMonthly)
			{
				result = "smsql_monthly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_Unlimited)
			{
				result = "Unlimited";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_Weekly)
			{
				result = "Weekly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLWeekly)
			{
				result = "smsql_weekly";
			}
			else if (type == EnumRemoteRetentionType.EnumRemoteRetentionType_All)
			{
				result = "All";
			}
			return result;
		}

		/// <summary>
		/// Each call returns a new list, so callers may change it freely; this one holds all ten
		/// names including All, which RemoteRetentionTypes leaves out.
		/// </summary>
		public static List<string> RemoteRetentionTypesForDeferredVerification()
		{
			List<string> list = new List<string>();
			list.AddRange(new string[10]
			{
				"Daily",
				"Hourly",
				"Monthly",
				"Unlimited",
				"Weekly",
				"All",
				"smsql_daily",
				"smsql_hourly",
				"smsql_monthly",
				"smsql_weekly"
			});
			return list;
		}

		public static List<string> RemoteRetentionTypes()
		{
			List<string> list = new List<string>();
			list.AddRange(new string[9]
			{
				"Daily",
				"Hourly",
				"Monthly",
				"Unlimited",
				"Weekly",
				"smsql_daily",
				"smsql_hourly",
				"smsql_monthly",
				"smsql_weekly"
			});
			return list;
		}

		/// <summary>
		/// Lower-cases the input first, so any letter case passes and SMSQL_Weekly is valid. The
		/// ten accepted names include all, and a null argument throws NullReferenceException at
		/// ToLower.
		/// </summary>
		public static bool IsValidRemoteRetention(string type)
		{
			type = type.ToLower();
			string text;
			if ("daily" != type)
			{
				text = type;
				if ("hourly" != text && "monthly" != text && "smsql_daily" != text && "smsql_hourly" != text && "smsql_monthly" != text && "smsql_weekly" != text && "unlimited" != text && "weekly" != text)
				{
					return "all" == type;
				}
			}
			return true;
		}

		/// <summary>
		/// Uses the same test but drops all, which falls through to false here; "All" therefore
		/// passes IsValidRemoteRetention but fails this check.
		/// </summary>
		public static bool IsValidRemoteRetentionForBackup(string type)
		{
			type = type.ToLower();
			string text;
			if ("daily" != type)
			{
				text = type;
				if ("hourly" != text && "monthly" != text && "smsql_daily" != text && "smsql_hourly" != text && "smsql_monthly" != text && "smsql_weekly" != text && "unlimited" != text && "weekly" != text)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Null, empty and any unrecognised text all return Daily, so a misspelt name cannot be
		/// told from "daily" here; matching ignores case. Each of the ten names produced by
		/// RemoteRetentionType(enum) maps back to its own value.
		/// </summary>
		public static EnumRemoteRetentionType RemoteRetentionType(string type)
		{
			EnumRemoteRetentionType result = EnumRemoteRetentionType.EnumRemoteRetentionType_Daily;
			if (string.IsNullOrEmpty(type))
			{
				return result;
			}
			if ("daily" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_Daily;
			}
			else if ("hourly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_Hourly;
			}
			else if ("monthly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_Monthly;
			}
			else if ("smsql_daily" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLDaily;
			}
			else if ("smsql_hourly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLHourly;
			}
			else if ("smsql_monthly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLMonthly;
			}
			else if ("unlimited" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_Unlimited;
			}
			else if ("weekly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_Weekly;
			}
			else if ("smsql_weekly" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_SMSQLWeekly;
			}
			else if ("all" == type.ToLower())
			{
				result = EnumRemoteRetentionType.EnumRemoteRetentionType_All;
			}
			return result;
		}

		/// <summary>
		/// The product's backup name: sqlsnap__&lt;host&gt;_&lt;time stamp&gt;, with __Daily or __Weekly for
		/// those management groups (the names get-backup and delete-backup build back).
		/// </summary>
		public static string SnapshotName(string host, string timeStamp, EnumRetentionType retention)
		{
			// Host SQL1, time stamp T and daily retention give sqlsnap__SQL1_T__Daily. For any
			// retention other than daily or weekly the suffix is empty and the name ends at T.
			return SMSQLKeyStringsBase.SIF_PREFIX_SNAPSHOT + host + "_" + timeStamp + GroupSuffix(retention);
		}

		/// <summary>
		/// The name of the most recent backup (generic naming): sqlsnap__&lt;host&gt;__Recent, with
		/// __Daily or __Weekly before it for those management groups.
		/// </summary>
		public static string RecentSnapshotName(string host, EnumRetentionType retention)
		{
			// The group suffix comes before __Recent here, so host SQL1 with weekly retention
			// gives sqlsnap__SQL1__Weekly__Recent.
			return SMSQLKeyStringsBase.SIF_PREFIX_SNAPSHOT + host + GroupSuffix(retention) + "__Recent";
		}

		/// <summary>
		/// Only RETENT_DAILY and RETENT_WEEKLY have suffixes; every other value gets an empty
		/// string, which adds nothing to the name.
		/// </summary>
		private static string GroupSuffix(EnumRetentionType retention)
		{
			if (retention == EnumRetentionType.RETENT_DAILY)
			{
				return SMSQLKeyStringsBase.TEXT_RETENT_SS_DAILY;
			}
			if (retention == EnumRetentionType.RETENT_WEEKLY)
			{
				return SMSQLKeyStringsBase.TEXT_RETENT_SS_WEEKLY;
			}
			return string.Empty;
		}
	}
}
