#!/bin/sh
# Setup for the SQL Server stand-in (stubs/Smo): creates one SQL Server instance of this machine in
# the stand-in's local model, with its system databases and the given user databases, each made of
# real data and log files.
#   usage: stubs/Smo/make-instance.sh [INSTANCE] [DATABASE ...]
#   INSTANCE defaults to MSSQLSERVER (the default instance); databases default to SalesDB HRDB.
# Settings (environment): SMSQL_DRIVES_ROOT (default ~/.smsql/drives, drive X: is folder X under it),
# SMSQL_DATA_ROOT (default $SMSQL_DRIVES_ROOT/C/SQLServer, i.e. C:\SQLServer), SMSQL_SA_PASSWORD
# (optional: also creates the SQL login sa with that password). The current user is a Windows login
# with sysadmin.
set -e
DRIVES="${SMSQL_DRIVES_ROOT:-$HOME/.smsql/drives}"
DATA="${SMSQL_DATA_ROOT:-$DRIVES/C/SQLServer}"
INST="${1:-MSSQLSERVER}"
[ $# -gt 0 ] && shift
[ $# -eq 0 ] && set -- SalesDB HRDB
DIR="$DATA/$INST"
if [ -e "$DIR/instance.xml" ]; then echo "instance $INST already exists in $DIR" >&2; exit 1; fi
mkdir -p "$DIR/Log" "$DIR/agent"

if [ "$INST" = MSSQLSERVER ]; then SVC=MSSQLSERVER; AGENT=SQLSERVERAGENT; else SVC="MSSQL\$$INST"; AGENT="SQLAgent\$$INST"; fi
SA=""
if [ -n "$SMSQL_SA_PASSWORD" ]; then
  SA="  <Login Name=\"sa\" Windows=\"false\" PasswordSha256=\"$(printf %s "$SMSQL_SA_PASSWORD" | sha256sum | cut -d' ' -f1)\" Roles=\"SysAdmin\" />"
fi
cat > "$DIR/instance.xml" <<XML
<Instance Version="11.0.2100.60" ProductLevel="RTM" Edition="Developer Edition" IsClustered="false" FilestreamLevel="Disabled" DefaultFile="">
  <Login Name="$(id -un)" Windows="true" Roles="SysAdmin" />
$SA
  <Configuration Name="show advanced options" ConfigValue="0" RunValue="0" />
  <Configuration Name="max worker threads" ConfigValue="0" RunValue="0" />
  <Endpoint Name="Hadr_endpoint" Type="DATABASE_MIRRORING" Port="5022" State="STARTED" />
</Instance>
XML
cat > "$DIR/service.xml" <<XML
<Services>
  <Service Name="$SVC" State="Running" />
  <Service Name="$AGENT" State="Running" />
</Services>
XML

# make_db NAME ID SYSTEM DATA_KB LOG_KB: a database folder with its data and log files
make_db() {
  mkdir -p "$DIR/$1"
  head -c $(( $4 * 1024 )) /dev/urandom > "$DIR/$1/$1.mdf"
  head -c $(( $5 * 1024 )) /dev/urandom > "$DIR/$1/$1_log.ldf"
  cat > "$DIR/$1/database.xml" <<XML
<Database Name="$1" ID="$2" Status="Normal" IsSystemObject="$3" RecoveryModel="$6" ReadOnly="false" UserAccess="Multiple" CreateDate="$(date +%Y-%m-%dT%H:%M:%S)" RecoveryForkID="$(cat /proc/sys/kernel/random/uuid)" Lsn="1000000000000100001">
  <FileGroup Name="PRIMARY"><File Name="$1" Path="$1.mdf" /></FileGroup>
  <LogFile Name="$1_log" Path="$1_log.ldf" />
</Database>
XML
}
make_db master 1 true 256 64 Simple
make_db tempdb 2 true 128 64 Simple
make_db model 3 true 128 64 Full
make_db msdb 4 true 256 64 Simple
ID=5
for DB in "$@"; do
  make_db "$DB" $ID false 1024 256 Full
  ID=$((ID + 1))
done
echo "SQL Server stand-in instance $INST in $DIR with databases: master tempdb model msdb $*"
