#!/usr/bin/env bash
# The setup step: what the product's installer would do on this machine, after `bash .ci/test` built
# everything. Mono keeps the registry in files (as root: /etc/mono/registry).
#   usage: ./setup.sh [INSTANCE] [DATABASE ...]   (defaults: MSSQLSERVER with SalesDB HRDB)
set -euo pipefail
cd "$(dirname "$0")"
top=$(pwd)

# A SQL Server instance for the SQL Server stand-in, with databases made of real files.
stubs/Smo/make-instance.sh "$@" || true

# The client keys' install path, where scheduled tasks find the job launcher, and the service's
# AppID key, where Run As keeps its account. The key names are the code's own constants.
csharp -r:SMSQLClientCommon/bin/Debug/SMSQLClientCommon.dll -r:SMSQLUISnapIn/bin/Debug/SMSQLUISnapIn.dll -e "
foreach (string key in new string[] { SMSQLClientCommon.SMSQLKeyStringsBase.CLIENT_KEY, SMSQLUISnapIn.SMSQLKeyStrings.CLIENT_KEY })
    Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key).SetValue(SMSQLClientCommon.SMSQLKeyStringsBase.SMSQL_INSTALL_PATH, \"$top/SMSQLJobLauncher/bin/Debug/\");
Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(\"APPID\\\\\" + SMSQLUISnapIn.SMSQLKeyStrings.SMSQLSVRV_APP_GUID).Close();"

# The PowerShell snap-in, under the names the launcher, the console and the upgrade tool add it by.
mono stubs/System.Management.Automation/Host/bin/Debug/PSHost.exe -register SMSQLPSSnapIn/bin/Debug/SMSQLPSSnapIn.dll \
    GaldaLor.SnapManager.SQL.PS.Admin smsqlshell.psc1 smeshell.psc1
