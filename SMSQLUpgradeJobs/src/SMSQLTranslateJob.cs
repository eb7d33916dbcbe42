/*
 * Turns the argument list of an older scheduled SQL backup or verification job into the job string
 * used by the current tool. ParseCommandLine walks the tokens once and fills the private fields
 * below. Translate runs it, then passes those fields to SynthesizeVerifyJobTokens when -M was
 * seen, otherwise to SynthesizeBackupJobTokens. Each synthesizer copies the fields into a new
 * SMSQLPSVerify or SMSQLBackup, keeps that object in a public field and returns the string from
 * its ConvertToString. Calling a synthesizer without parsing first builds a job from the field
 * defaults, and most parse errors are shown in message boxes and make parsing return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMSQLPSSnapIn;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using System.Management.Automation.Runspaces;
using SMSQLClientCommon;

namespace SMSQLUpgradeJobs
{
    /// <summary>
    /// Parsing appends to g_instances without clearing it, so parsing twice on one object lists
    /// each -S instance twice.
    /// </summary>
    public class SMSQLTranslateJob
    {
        //parsing structures 
        string strServer = string.Empty;
        string strSG = string.Empty;
        public string g_wszHost = string.Empty; //-H <host name (mandatory)>
        public string g_wszServer = string.Empty; //-S <sql server name> optional. 
        /// <summary>
        /// Instance names from each -S, in the order given; a -C with a count of zero removes the
        /// current instance again.
        /// </summary>
        public List<string> g_instances = new List<string>();
        /// <summary>
        /// Databases from -C, each tagged with the instance of the -S before it; entries already
        /// present, ignoring case, are not added again.
        /// </summary>
        public List<SMPSDatabase> g_dbInfo = new List<SMPSDatabase>();
        List<string> g_pwszDbs = new List<string>();        //-C g_cDBs <db name> will be used to form SMPSDatabase
        string g_wszMountSQLSvr = string.Empty;      //-q <SQL mount server name>
        string g_wszMountPointDir = string.Empty;    //-mpdir <mount point directory name> directory to create mount points
        bool g_bVerify = false;                  //-q switch
        bool g_bVerifyOnly = false;              //-M /else backup operation
        bool g_bDriveLetter = true;                 //-MP mount point enablement.
        bool g_bNTAuth = true;                      //-U <login name>
        string g_wszLoginID = string.Empty;          //-U account
        string g_wszPassword = string.Empty;         //account password (UI doesnt allow)
        bool g_bMountNTAuth = true;                  //-I <name> optional for verification server. 
        string g_wszMountLogin = string.Empty;         //-I <name> for verification server account. 
        string g_wszMountPassword = string.Empty;      //-W <password>  for verification server account.

        //new UI parameters
        bool g_bUseRecent = true;                 //-UN false
        bool g_bDelExcess = true;
        bool g_bDelRetainUpMin = true;            //-R
        bool g_bUpdateMirror = true;              //-UM
        bool g_bVerifyLog = true;
        uint g_nMaxDbJob = 255;            //-MD
        bool g_bVerbose = false;
        int g_cDBs = 0;

        //backup/verification retention
        bool g_bDel = false;             //-D
        /// <summary>
        /// Shared by -D (backups to keep) and -M (backups to verify), so whichever of the two comes
        /// later on the command line sets the value.
        /// </summary>
        double g_lKeep = 0;                  //-D count
        /// <summary>
        /// -DAILY, -WEEKLY and -ALL each overwrite this, so the last of them wins.
        /// </summary>
        EnumRetentionType g_nRetentType = EnumRetentionType.KEEP_STANDARD;  //-DAILY/-ALL/-WEEKLY/default keep standard

        bool g_bNoBKTruncateLogs = false;         //-O
        bool g_bRunCmd = false;               //-RP
        string g_wszCmdServer = string.Empty;        //-RS <hostname>
        string g_wszCmdPath = string.Empty;              //-RP <command path>
        string g_wstrCmdArgs = string.Empty;         //-RA <parameters to pass to command line>

        bool g_bAttachDB = false;            //-A
        bool g_bTransactionLogBK = false;    //-L
        bool g_bLogBackupAfter = false;      //-G SIF backup after DB
        bool g_bLogBkSnapshotSIF = false;    //-J  && -L
        bool g_bDelSnapshotSIF = false;      //-K <num>
        int g_lKeepSIFSnapshot = 0;           //-K <num>

        bool g_bRunLiveDBCCBefore = false;   //-X
        bool g_bRunLiveDBCCAfter = false;    //-Y
        /// <summary>
        /// The raw job arguments; ParseCommandLine starts at index 1, so argv[0] is never read as
        /// an option.
        /// </summary>
        string[] argv;
        /// <summary>
        /// Set by SynthesizeBackupJobTokens and null until then.
        /// </summary>
        public SMSQLBackup bkJob;
        /// <summary>
        /// Set by SynthesizeVerifyJobTokens and null until then.
        /// </summary>
        public SMSQLPSVerify verJob;
        public SMSQLTranslateJob(string[] args)
        {
            // Only stores the array; nothing is parsed until Translate or ParseCommandLine is
            // called.
            argv = args;
        }

        void PRINT(string strMsg)
        {
            // Shows a modal warning box and returns only after the user dismisses it, so parsing
            // waits on each error message.
            MessageBox.Show(strMsg, "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Returns the job string, or an empty string once a parse failure has been reported to the
        /// user.
        /// </summary>
        public string Translate()
        {
            string strTokens = string.Empty;
            if (!ParseCommandLine())
            {
                PRINT("A Parsing error occured while reading the 2.1.2 or earlier scheduled job.\n This tool can migrate only jobs created from earlier version of SnapManager for SQL GUI.");
                return string.Empty;
            }
            // -M selects verification; every other combination of options is treated as a backup
            // job.
            if (g_bVerifyOnly == true)
            {
                strTokens = SynthesizeVerifyJobTokens();
            }
            else
            {
                strTokens = SynthesizeBackupJobTokens();
            }
            return strTokens;
        }

        /// <summary>
        /// Builds a verification job from the parsed fields, so ParseCommandLine must already have
        /// run.
        /// </summary>
        public string SynthesizeVerifyJobTokens()
        {
            verJob = new SMSQLPSVerify();
            verJob.UserName = g_wszLoginID;
            verJob.Password = g_wszPassword;
            // Keeps only the machine part of an instance-qualified server, e.g. SRV1\INST2 becomes
            // SRV1; the full names stay in g_instances.
            int iIndex = g_wszServer.IndexOf("\\");
            if (iIndex != -1)
            {
                verJob.Server = g_wszServer.Substring(0, iIndex);
            }
            else
            {
                verJob.Server = g_wszServer;
            }
       
            // A new SMPSDatabaseInfo carries the parsed instance and database lists; lstInstances
            // is left null.
            verJob.dbInstInfo = new SMPSDatabaseInfo();
            verJob.dbInstInfo.instances = g_instances;
            verJob.dbInstInfo.lstInstances = null;
            if (g_dbInfo != null || g_dbInfo.Count >0)
            {
                verJob.dbInstInfo.dbInfo = g_dbInfo;
            }
            else
            {
                verJob.dbInstInfo = null;
            }
            // The -Q server name, empty when -Q was not given.
            verJob.VerifyServerInstance = g_wszMountSQLSvr;

            verJob.VerSvrLogin = g_wszMountLogin;
            verJob.VerSvrPassword = g_wszMountPassword;
            
            // -MP clears g_bDriveLetter, so mount points are used only when -MP appeared.
            verJob.UseMountPoint = !g_bDriveLetter;
            verJob.MountPointDir = g_wszMountPointDir;

            // The -M count; g_lKeep is a double, so a value such as 2.7 is cut to 2 by this cast.
            verJob.BackupNo = (int)g_lKeep;
            verJob.UpdateMirror = g_bUpdateMirror;
            verJob.VerDestVolume = false;

            // Preset so that a retention type outside the values checked below still has a group.
            verJob.ManagementGroup = "standard";
            if (g_nRetentType == EnumRetentionType.KEEP_STANDARD)
            {
                verJob.ManagementGroup = "standard";

            }
            else if (g_nRetentType == EnumRetentionType.KEEP_DAILY)
            {
                verJob.ManagementGroup = "daily";
            }
            else if (g_nRetentType == EnumRetentionType.KEEP_WEEKLY)
            {
                verJob.ManagementGroup = "weekly";
            }
            else if (g_nRetentType == EnumRetentionType.KEEP_ALL)
            {
                verJob.ManagementGroup = "all";

            }
            
            verJob.AttachDB = g_bAttachDB;

            // The post-run command is copied only when -RP set g_bRunCmd; -RS and -RA given alone
            // are parsed but not passed on.
            if (g_bRunCmd)
            {
                verJob.Command = g_bRunCmd;
                verJob.CommandServer = g_wszCmdServer;
                verJob.CommandArguments = g_wstrCmdArgs;
                verJob.RunCommand = g_wszCmdPath;
            }

            //-AH arhive backup & secondary database selection are not supported in 2.1.2
            verJob.ArchiveBackup = false;
            verJob.VerifyArchiveBackup = false;

            // The job string is whatever the verify object's ConvertToString produces from the
            // properties set above.
            return verJob.ConvertToString();
        }

       
        /// <summary>
        /// Builds a backup job from the parsed fields in the same pattern as the verify path,
        /// adding retention, log, SnapInfo and DBCC options.
        /// </summary>
        public string SynthesizeBackupJobTokens()
        {
            string strTokens = string.Empty;
            //create smsqlbackup
                   bkJob = new SMSQLBackup();

            // -U clears g_bNTAuth, so SQL authentication is chosen only when a login name was
            // given.
            bkJob.m_PSBkupData.m_bNTAuth = g_bNTAuth;
            bkJob.UserName = g_wszLoginID;
            bkJob.Password = g_wszPassword;
            int iIndex = g_wszServer.IndexOf("\\");
            if (iIndex != -1)
            {
                bkJob.Server = g_wszServer.Substring(0, iIndex);
            }
            else
            {
                bkJob.Server = g_wszServer;
            }
            bkJob.dbInstInfo = new SMPSDatabaseInfo();
            bkJob.dbInstInfo.instances = g_instances;
            bkJob.dbInstInfo.lstInstances = null;
            if (g_dbInfo != null || g_dbInfo.Count > 0)
            {
                bkJob.dbInstInfo.dbInfo = g_dbInfo;
            }
            else
            {
                bkJob.dbInstInfo = null;
            }
            // -Q turns verification on and a later -N turns it off again, so the last of them
            // decides.
            bkJob.Verify = g_bVerify;
            bkJob.VerifyServerInstance = g_wszMountSQLSvr;

            // -I clears g_bMountNTAuth, selecting a separate login for the verification server.
            bkJob.m_PSBkupData.m_bMountNTAuth = g_bMountNTAuth;
            bkJob.VerSvrLogin = g_wszMountLogin;
            bkJob.VerSvrPassword = g_wszMountPassword;
            
            bkJob.UseMountPoint = !g_bDriveLetter;
            bkJob.MountPointDir = g_wszMountPointDir;

            //-D <num>
            if (g_bDel == true)
            {
                // Reached only when -D was given. g_bDelExcess picks a backup count, otherwise the
                // same number is a day count; e.g. "-D 5" gives RetainBackups 5 when it is true,
                // or RetainBackupDays 5 when it is false. Without -D neither value is set.
                bkJob.m_PSBkupData.m_bDelInExus = g_bDelExcess;
                if (g_bDelExcess)
                {
                    bkJob.RetainBackups= (int)g_lKeep;
                }
                else
                {
                    bkJob.RetainBackupDays = (int)g_lKeep;

                }
            }
            
            //sif
            //-G
            bkJob.LogBkup = g_bLogBackupAfter;
            //-L
            bkJob.LogBkupOnly = g_bTransactionLogBK;
            //-J
            bkJob.BkupSIF = g_bLogBkSnapshotSIF;
            //-K <num> for snapinfo
            if (g_bDelSnapshotSIF)
            {
                // "-K n" keeps n SnapInfo snapshots; without -K the day-based SnapInfo retention
                // is set to -1 instead.
                bkJob.RetainSnapofSnapInfo = g_lKeepSIFSnapshot;
            }
            else
            {
                bkJob.RetainSnapofSnapInfoDays = -1;
            }
            // -O inverts into TruncateSqlLog, so logs are truncated unless -O was given.
            bkJob.TruncateSqlLog = !g_bNoBKTruncateLogs;
            // g_bDelRetainUpMin starts true and -R only sets it true again, so NoRetainUTM comes
            // out false.
            bkJob.NoRetainUTM = !g_bDelRetainUpMin;
            bkJob.RunDBCCAfter = g_bRunLiveDBCCAfter;
            bkJob.RunDBCCBefore = g_bRunLiveDBCCBefore;
            //backup completion
            bkJob.GenericNaming = g_bUseRecent;
            // g_bUpdateMirror starts true and -UM only sets it true again; GenericNaming above is
            // false only when -UN was given.
            bkJob.UpdateMirror = g_bUpdateMirror;
            bkJob.VerDestVolume = false;

            // Here only standard, daily and weekly are mapped; KEEP_ALL from -ALL leaves the
            // preset standard.
            bkJob.ManagementGroup = "standard";
            if (g_nRetentType == EnumRetentionType.KEEP_STANDARD)
            {
                bkJob.ManagementGroup = "standard";

            }
            else if (g_nRetentType == EnumRetentionType.KEEP_DAILY)
            {
                bkJob.ManagementGroup = "daily";
            }
            else if (g_nRetentType == EnumRetentionType.KEEP_WEEKLY)
            {
                bkJob.ManagementGroup = "weekly";
            }

            bkJob.AttachDB = g_bAttachDB;

            if (g_bRunCmd)
            {
                bkJob.Command = g_bRunCmd;
                bkJob.CommandServer = g_wszCmdServer;
                bkJob.CommandArguments = g_wstrCmdArgs;
                bkJob.RunCommand = g_wszCmdPath;
            }
            //AH backup arhive is not supported in 2.1.2
            bkJob.ArchiveBackup = false;
            bkJob.VerifyArchiveBackup = false;


            // Returns the backup object's ConvertToString output; bkJob stays available to the
            // caller afterwards.
            return bkJob.ConvertToString();
        }

        //parseCommandLine,
        public bool ParseCommandLine()
       {

            // A null or empty array fails; an array holding only argv[0] passes and leaves every
            // default in place.
            if (argv == null || argv.Length <= 0)  return false;
            int argc = argv.Length;
            int i = 0;
            string strErrorMsg = string.Empty;
            string curInstance = string.Empty;
            string strHostName = string.Empty;
            // Each branch that takes a value advances i itself, so after the loop's own i++ the
            // next option is read; unknown tokens match no branch and are skipped.
            for (i = 1; i < argc; i++)
            {
                if (argv[i].ToUpper() == "-H")       
                {
                    i++;
                    if (i < argc)
                    {
                        // Names of MAX_PATH characters or longer are rejected; the string options
                        // below repeat this limit.
                        if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH)//fixed the security problem of buffer overflow.
                        {
                            MessageBox.Show("Host name is too long, please check the command arguments", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        strHostName = argv[i];
                        // An empty name or "(local)" in any letter case is replaced by this
                        // machine's DNS host name.
                        if (strHostName == string.Empty || strHostName.ToLower() == "(local)")
                        {
                            g_wszHost = System.Net.Dns.GetHostName();
                        }
                        else// tidy the name if this is complete with domain.
                        {
                            int tindex = strHostName.IndexOf("\\");
                            if (tindex != -1)
                            {
                                // Keeps the part before the first backslash, e.g. NODE1\SQL01
                                // gives NODE1.
                                g_wszHost = strHostName.Substring(0, tindex);
                            }
                            else
                            {
                                g_wszHost = strHostName;
                            }
                        }
                    }
                    else
                    {
                        PRINT("Incorrct command line arguments: Host name is missing.");
                        return false;
                    }
                }
                else if (argv[i].ToUpper() == "-U")// use username
                {
                    // A login name selects SQL authentication; no option sets g_wszPassword, so
                    // the password passed on is always empty.
                    g_bNTAuth = false;
                    i++;
                    if (i < argc)
                    {
                        if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                        {
                            MessageBox.Show("Login name is too long, please check the command arguments", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        g_wszLoginID = argv[i];
                        
                    }
                    else
                    {
                        PRINT("Incorrct command line arguments: Login name is missing.");

                        return false;
                    }
                }
                else if (argv[i].ToUpper() == "-S")
                {
                    i++;
                    if (i < argc)
                    {
                        if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                        {
                            MessageBox.Show("SQL server name is too long, please check the command arguments", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        // The full name goes to g_wszServer and g_instances; curInstance makes
                        // every following -C database belong to this instance until the next -S.
                        g_wszServer = argv[i];
                        curInstance = argv[i];
                        g_instances.Add (argv[i]);
                    }
                    else
                    {
                        PRINT("Incorrct command line arguments: Host name is missing.");
                        return false;
                    }
                }
                else if (argv[i].ToUpper() == "-C")
                {
                    //g_cDBs should be read. for each g_cDBs, database name can be retrieved subsequently
                    i++;
                    // Reads the count and leaves i on the first database name; a non-numeric count
                    // makes Convert.ToInt32 throw, and nothing here catches it.
                    g_cDBs = Convert.ToInt32(argv[i++]);
                    if (g_cDBs == 0)
                    {
                        // With a zero count the instance is removed from g_instances and parsing
                        // goes on; this is a warning, not a failure.
                        MessageBox.Show("No database available for instance [" + curInstance +"]. Please check the command arguments.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (g_instances.Count > 0)
                        {
                            g_instances.Remove(curInstance);
                        }
                    }
                    else
                    {
                        // Takes exactly g_cDBs following tokens as names; running out of tokens
                        // first fails the parse.
                        for (uint j = 0; j < g_cDBs; j++)
                        {

                            if (i < argc)
                            {
                                SMPSDatabase db = new SMPSDatabase();
                                db.strDatabase = argv[i];
                                db.strInstance = curInstance;

                                bool bfound = false;
                                foreach (SMPSDatabase dbAdded in g_dbInfo)
                                {
                                    // Matching ignores case in both database and instance, so
                                    // Sales on SRV\A and SALES on srv\a count as one entry.
                                    if (dbAdded.strDatabase.ToLower() == db.strDatabase.ToLower() && dbAdded.strInstance.ToLower() == db.strInstance.ToLower())
                                    {
                                        bfound = true;
                                        break;
                                    }
                                }
                                if (bfound == false)
                                    g_dbInfo.Add(db);
                            }
                            else
                            {
                                MessageBox.Show("No database available please check the command arguments.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                            i++;
                        }
                        // After the names, a further token with no hyphen anywhere means more
                        // names than the count: "-C 2 db1 db2 db3" fails here, while "-C 2 db1 db2
                        // -Q" passes.
                        if (i < argc && argv[i].IndexOf('-') == -1)
                        {
                            strErrorMsg = string.Format("The database count is {0}. But the number of database specified is greater than {1}. ", g_cDBs, g_cDBs);
                            PRINT(strErrorMsg);
                            return false;
                        }
                        // Steps back onto the last name so the loop's i++ lands on the next
                        // option, e.g. on -Q in the example above.
                        i--;
                    }
                }
                else if (i < argc && argv[i].ToUpper() == "-D")
                {
                    g_bDel = true;

                    i++;
                    if (i >= argc)
                    {
                        PRINT("Incorrct command line arguments with backup deletion option \r\n");
                        return false;
                    }

                    // Parsed as a whole number, while -M parses the same field as a double.
                    g_lKeep = Convert.ToInt32(argv[i]);
                    
                }
                else if (i < argc && argv[i].ToUpper() == "-Q")
                {
                    // -Q enables verification even when no server name follows; g_wszMountSQLSvr
                    // then stays empty.
                    g_bVerify = true;
                    i++;
                    if (i < argc)
                    {
                        if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                        {
                            PRINT("Verification server name is too long, please check the command arguments.");
                            return false;
                        }
                        g_wszMountSQLSvr = argv[i];
                    }
                }
                else
                {
                    // -I and -W are both checked in the same pass, so "-I name -W pwd" is consumed
                    // in one iteration. After -I, if the next token is not -W, that token is left
                    // for the next pass of the loop.
                    if (i < argc && argv[i].ToUpper() == "-I")
                    {
                        g_bMountNTAuth = false;
                        i++; 
                        if (i < argc)
                        {
                            if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                            {
                                PRINT("Verify Login name is too long, please check the command arguments.");
                                return false;
                            }
                            g_wszMountLogin = argv[i];
                            // continue goes straight to the loop's i++, which moves past the login
                            // name.
                            if (i + 1 >= argc || argv[i + 1].ToUpper() != "-W")
                                continue;
                            // Moves onto -W so the check below consumes the password in this same
                            // pass.
                            i++;
                        }
                    }
                    // Also reached for a -W with no -I before it, which sets only the password.
                    if (i < argc && argv[i].ToUpper() == "-W")
                    {
                        //verification server password
                        i++;
                        if (i < argc)
                        {
                            if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                            {
                                PRINT("Verify Login name is too long, please check the command arguments.");
                                return false;
                            }
                            g_wszMountPassword = argv[i];
                        }
                    }
                    else if (i < argc)
                    {
                        // Mostly flag options without a value; each sets a field and lets the loop
                        // move on.
                        if (argv[i].ToUpper() == "-R")		//delete retained upmin snapshot
                        {
                            g_bDelRetainUpMin = true;
                        }
                        else if (argv[i].ToUpper() == "-A")	//attach database
                        {
                            g_bAttachDB = true;
                        }
                        else if (argv[i].ToUpper() == "-L")	//transaction log backup
                        {
                            g_bTransactionLogBK = true;
                        }
                        else if (argv[i].ToUpper() == "-G") //log backup after transaction log backup
                        {
                            g_bLogBackupAfter = true;
                        }
                        else if (argv[i].ToUpper() == "-J") //this will be considered a SIF backup afterwards
                        {
                            g_bLogBkSnapshotSIF = true;
                        }
                        else if (argv[i].ToUpper() == "-K") //this will be considered a SIF backup afterwards
                        {
                            g_bDelSnapshotSIF = true;
                            //next: delete SIF drive snapshot to num value.
                            i++;
                            if (i < argc)
                            {
                                g_lKeepSIFSnapshot = Convert.ToInt32(argv[i]);
                                // A zero count is rejected; a missing count is not, leaving
                                // g_lKeepSIFSnapshot at 0 with g_bDelSnapshotSIF set.
                                if (g_lKeepSIFSnapshot == 0)
                                {
                                    PRINT("Incorrect command line arguments with number of SnapInfo drive Snapshot to keep\r\n");
                                    return false;
                                }
                            }
                        }
                        else if (argv[i].ToUpper() == "-N") // no verification at all.
                        {
                            // -N clears an earlier -Q; a later -Q turns verification back on.
                            g_bVerify = false;
                        }
                        else if (argv[i].ToUpper() == "-X") //run DBCC before backup
                        {
                            g_bRunLiveDBCCBefore = true;
                        }
                        else if (argv[i].ToUpper() == "-Y") //after backup
                        {
                            g_bRunLiveDBCCAfter = true;
                        }
                        else if (argv[i].ToUpper() == "-O") //no truncating
                        {
                            g_bNoBKTruncateLogs = true;
                        }
                        else if (argv[i].ToUpper() == "-M") //verification only
                        {
                            // Switches Translate to the verify path; the count that follows goes
                            // into g_lKeep and becomes BackupNo.
                            g_bVerifyOnly = true;
                            i++;
                            if (i < argc)
                            {
                                g_lKeep = Convert.ToDouble(argv[i]);
                                // Zero is rejected; a missing count after -M is not an error and
                                // leaves g_lKeep as it was.
                                if (g_lKeep == 0)
                                {
                                    PRINT("Incorrect command line arguments with number of backups to verify\r\n");
                                    return false;
                                }
                            }
                        }
                        else if (argv[i].ToUpper() == "-MPDIR") //-mpdir <mount point directory name>
                        {
                            i++;
                            if (i < argc)
                            {
                                if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                                {
                                    PRINT("Mount point directory name is too long, please check the command arguments.");
                                    return false;
                                }
                                g_wszMountPointDir = argv[i];
                            }
                            else
                            {
                                PRINT("Incorrct command line argument: Mount point directory name is missing.");
                                return false;
                            }
                        }
                        else if (argv[i].ToUpper() == "-MP") // -MP use mount point otherwise assume drive-letter
                        {
                            // Tokens are compared whole, so -MP never matches -MPDIR.
                            g_bDriveLetter = false;
                        }
                        else if (argv[i].ToUpper() == "-MD") // maximum database count
                        {
                            // Read as unsigned, so a negative value makes Convert.ToUInt32 throw.
                            i++;
                            if (i < argc)
                                g_nMaxDbJob = Convert.ToUInt32(argv[i]);
                            else
                            {
                                PRINT("Incorrect command line arguments with Maximum Database Job.");

                                return false;
                            }
                        }
                        else if (argv[i].ToUpper() == "-RS") // -RS command after completion hostname
                        {
                            i++;
                            if (i < argc)
                            {
                                if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                                {
                                    PRINT("Run command after backup/verification server name is too long, please check the command arguments.");
                                    return false;
                                }
                                g_wszCmdServer = argv[i];
                            }
                            else
                            {
                                PRINT("Incorrct command line arguments: Server name of running command line after operation is missing.");
                                return false;
                            }
                        }
                        else if (argv[i].ToUpper() == "-RP") // -RP command after completion path
                        {
                            i++;
                            if (i < argc)
                            {
                                if (argv[i].Length >= SMSQLKeyStringsBase.MAX_PATH) //fix the security problem of buffer overflow.
                                {
                                    PRINT("Command path is too long, please check the command arguments.");
                                    return false;
                                }
                                g_wszCmdPath = argv[i];
                                // Only -RP turns the command on; its server and arguments come
                                // from -RS and -RA in any order, and a missing path here is not
                                // reported as an error.
                                g_bRunCmd = true;
                            }
                        }
                        else if (argv[i].ToUpper() == "-RA") // -RA command after completion argument
                        {
                            i++;
                            if (i < argc)
                            {
                                g_wstrCmdArgs = argv[i];
                            }
                            else
                            {
                                PRINT("Invalid command arguments: Run command path or argument is missing.");
                                return false;
                            }
                        }
                        else if (argv[i].ToUpper() == "-DAILY") // this is always DB, log file
                        {
                            // The last retention option on the line wins.
                            g_nRetentType = EnumRetentionType.KEEP_DAILY;
                        }
                        else if (argv[i].ToUpper() == "-WEEKLY") // this is always DB, log file
                        {
                            g_nRetentType = EnumRetentionType.KEEP_WEEKLY;
                        }
                        else if (argv[i].ToUpper() == "-ALL") // this is always DB_log_vol
                        {
                            g_nRetentType = EnumRetentionType.KEEP_ALL;
                        }
                        else if (argv[i].ToUpper() == "-UM") // update mirror
                        {
                            g_bUpdateMirror = true;
                        }
                        else if (argv[i].ToUpper() == "-UN") // generic backup name
                        {
                            // -UN clears g_bUseRecent, which becomes GenericNaming false in the
                            // backup job.
                            g_bUseRecent = false;
                        }
                    }
                }
            }
            // Reaching here means no check failed, though options can still be absent, e.g.
            // without -H g_wszHost stays empty.
            return true;
        }
    }
}
