/*
 * Reads and writes the client's backup, transaction-log, DBCC, restore and verification settings
 * as DWORD and string values through the inherited GetDword, GetString, SetDword and SetString
 * helpers, plus a shared XML configuration store. Callers pair a static Get method with its
 * matching Set method. Each Get turns DWORDs into booleans, most treating any nonzero value as
 * true and some only exactly 1, and uses a default when a value is absent. GetClientRegistryParams
 * is the instance entry point that copies several of these settings into public fields. The DBCC
 * helpers chain: GetDBCCOptions feeds GetDbccOptions, whose bit mask BuildDbccOptionString turns
 * into option text, and GetDBCCOptionString runs both. InitializeCfgXml loads configStore from the
 * XML beside the assembly before AddServer can use it; both clone the %INIT% row to add a server
 * and set the shared bInit flag.
 */
using System;
using GaldaLor.SnapManager.SMSQLServices;
using System.Management;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using System.Reflection;
using System.Data;


namespace SMSQLClientCommon
{
	/// <summary>
	/// Instance fields are filled only by GetClientRegistryParams; the static members work directly
	/// against the stored settings and the shared configStore, so they need no instance.
	/// </summary>
	public class SMConfigBase : SMSQLClientReg
	{
		/// <summary>
		/// Set true once the local host or a given server is found in, or added to, configStore;
		/// the XML methods set it false when an exception is caught, and leave it unchanged when a
		/// row has no server name.
		/// </summary>
		public static bool bInit = false;

		// backup snapshot sif
		public bool m_bNoTruncateLog = false;
		/// <summary>
		/// Filled by GetClientRegistryParams; m_bNoTruncateLog above becomes true for any stored
		/// truncate value other than 1.
		/// </summary>
		public bool m_bSnapshotSIF = false;
		public bool m_bDelSnapshotSIF = false;
		
		public bool m_bDBCCBefore = false;
		public bool m_bDBCCAfter = false;
		/// <summary>
		/// Holds the DETAINSIFSNAPSHOT DWORD converted to float, with 0 as the default here, so a
		/// stored 8 becomes 8.0.
		/// </summary>
		public float m_fKeepSnapshotSIF;
		public uint m_ldwDelExcessNo=0;

		// dbcc options		
		public bool m_bDbccNoIndex = false;
		public bool m_bDbccAllError = false;
		/// <summary>
		/// No initializer, so false until GetDBCCOptions writes it; that call reports true when the
		/// value is absent.
		/// </summary>
		public bool m_bDbccNoInfo;
		public bool m_bDbccTabLock = false;
		public bool m_bDbccPhyOnly = false;
		public bool m_bDbccAttach = false;

		// backup use recent		
		public bool m_bUseRecent = false;
		public bool m_bUseRecentAdv = false;

		// verify
		public bool m_bMntNTAuth = false;
		/// <summary>
		/// Read from the mount-server value, with null passed as the default.
		/// </summary>
		public string m_strMountServer;
		/// <summary>
		/// Read only when NT authentication is off; otherwise it keeps whatever it held before.
		/// </summary>
		public string m_strMntLogin;

		/// <summary>
		/// Set by Initialize to the client key string.
		/// </summary>
		private static string m_strBaseKey;

        public static string CONFIG = "smsql_config.xml";
        /// <summary>
        /// Shared by InitializeCfgXml and AddServer; its first table holds one row per server,
        /// matched on the ConnectedExchServer column.
        /// </summary>
        public static DataSet configStore = new DataSet();

		public static void SetClientRegistryParams()
		{
		}

		
		public void GetClientRegistryParams()
		{
			uint dwOpVal;
			// A stored 1 means truncate, so the flag is inverted: absent or 1 gives false, while 0
			// or any other value gives true.
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_TRUNCATE, 1);			// default true;
			m_bNoTruncateLog = (dwOpVal == 1 ? false : true);
			// Any nonzero value reads as true here; an absent value reads as false.
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_SNAPSHOTSIF, 0);		// false
			m_bSnapshotSIF = (dwOpVal == 0 ? false : true);
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DELSIFSNAPSHOT, 0);		// false
			m_bDelSnapshotSIF = (dwOpVal == 0 ? false : true);
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT, 0);
			m_fKeepSnapshotSIF = (float)dwOpVal;

			//
			// dbcc
			//
			GetDBCCSettings(out m_bDBCCAfter, out m_bDBCCBefore, out m_bUseRecent, out m_bUseRecentAdv);
			
			//
			// dbcc options
			//
			GetDBCCOptions(out m_bDbccNoIndex, out m_bDbccAllError, out m_bDbccNoInfo, out m_bDbccTabLock, out m_bDbccPhyOnly, out m_bDbccAttach);
			
			//
			// verify
			//
			m_strMountServer = GetString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER, null);
			// Only exactly 1 turns NT authentication on, and in that case the login below is not
			// read.
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_NTAUTH, 0);			// false by default
			m_bMntNTAuth = (dwOpVal == 1) ? true : false;
			if(!m_bMntNTAuth)
			{
				m_strMntLogin = GetString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_LOGIN, null);
			}

			
			return;
		}


		/// <summary>
		/// Fills every output from stored values: the share copy option, share log deletion with
		/// its count or day retention, log truncation, and snapshot retention by count or days. Day
		/// values are stored as strings and parsed as floats; a parse failure clears the matching
		/// day-based flag and yields 0.
		/// </summary>
		public static void GetTLSettings(
			out bool bSnapshotSIF,
			out bool bDelSnapshotSIF,
			out bool bNoTruncateLog,
			out int iRetain,
			out float dayRetain,
			out bool bDayBasedRetention,
			out EnumBackupToShareType enBackupToShareOption,
			out bool bShDelLogs,
			out int iShRetain,
			out float	shDayRetain,
			out bool bShDayBasedRentention)
		{

			bDayBasedRetention = false;
			uint uDword;
			// Cast to the enum without a range check, so an unknown stored number passes through
			// as an unnamed enum value.
			uDword = GetDword(SMSQLKeyStringsBase.CLIENT_COPY_TLOG_TO_SHARE_OPTION, (uint)EnumBackupToShareType.STARTUPOPTION);
			enBackupToShareOption = (EnumBackupToShareType)uDword;

			uDword = GetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_ENABLE_UTM_KEY, (uint)1);
			// Share log deletion defaults on; only exactly 1 counts as enabled, so a stored 2
			// reads as off.
			bShDelLogs = (uDword == 1);

			uDword = GetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_OPT_UTM_KEY, (uint)0);
			// Any nonzero value selects day-based share retention; the default is count-based.
			bShDayBasedRentention = !(uDword == (uint)(0));

            // Count-based share retention defaults to 7.
            uDword = GetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_NUM_UTM_KEY, (uint)7);
			iShRetain = (int)uDword;
			// The -1 is replaced on every path, either by the parsed value or by 0 in the catch.
			shDayRetain = -1;
			string strDays;
			strDays = GetString(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_DAY_UTM_KEY, null);
			try
			{
				shDayRetain = (float)Convert.ToDouble(strDays);
			}
			catch
			{
				bShDayBasedRentention = false;
				shDayRetain = (float)(0);
			}

			uDword = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_TRUNCATE, (uint)1);
			// Truncation is stored inverted: 0 means do not truncate, while absent or any nonzero
			// value means truncate.
			if(uDword == 0)
			{
				bNoTruncateLog = true;
			}
			else
			{
				bNoTruncateLog = false;
			}

            uDword = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_SNAPSHOTSIF, 1);
			// Both snapshot flags default to 1 here and need exactly 1 to read true.
			if(uDword == 1)
			{
				bSnapshotSIF = true;
			}
			else
			{
				bSnapshotSIF = false;
			}


            uDword = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DELSIFSNAPSHOT, 1);
			if(uDword == 1)
			{
				bDelSnapshotSIF = true;
			}
			else
			{
				bDelSnapshotSIF = false;
			}


            // Count-based snapshot retention defaults to 8.
            uDword = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT, 8);
			iRetain = (int)uDword;

            uint day_filter = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DAY_SIFSNAP_RETENTION, 0);// New registry for day based retnetion option for SIFSnapshots
			// Any value above 0 selects day-based retention, but a failed day parse below clears
			// it again.
			if (day_filter > 0)
			{
				bDayBasedRetention = true;
			}
			else
			{
				bDayBasedRetention = false;
			}

			dayRetain = -1;
			string strDay;
			strDay = GetString(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT_OLDER, null);
			try
			{
				// Parsed the same way as the share days: null gives 0, and unparsable text throws
				// into the catch.
				dayRetain = (float)Convert.ToDouble(strDay);
			}
			catch
			{
				bDayBasedRetention = false;
				dayRetain = (float)(0);
			}


			return;
		}


		/// <summary>
		/// Writes the values GetTLSettings reads, using the same encodings. Retention details are
		/// written only when the matching delete flag is on, so turning a delete flag off leaves
		/// the earlier retention values stored.
		/// </summary>
		public static void SetTLSettings(bool bSnapshotSIF, 
			bool bDelSnapshotSIF,
			bool bNoTruncateLog,
			int iRetain,
			float dayRetain,
			bool bDayBasedRetention,
			EnumBackupToShareType enBackupToShareOption,
			bool bShDelLogs,
			int iShRetain,
			float shDayRetain,
			bool bShDayBasedRentention)
		{


			uint uDword;

			// Inverted to match the reader, so not truncating stores 0.
			uDword = (uint)((bNoTruncateLog == true) ? 0 : 1);
			SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_TRUNCATE, uDword);


			uDword = (uint)((bSnapshotSIF == true) ? 1 : 0);
			SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_SNAPSHOTSIF, uDword);

			uDword = (uint)((bDelSnapshotSIF == true) ? 1 : 0);
			SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DELSIFSNAPSHOT, uDword);
			// Skipped when deletion is off; the stored count, days and day-based choice then keep
			// their earlier values.
			if(bDelSnapshotSIF == true)
			{
				uDword = (uint)iRetain;
				SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT, uDword);
				

				string strDays;
				strDays = dayRetain.ToString();
				SetString(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DETAINSIFSNAPSHOT_OLDER, strDays, null);

                uDword = (uint)((bDayBasedRetention == true) ? 1 : 0); // New registry for day based retnetion option for SIFSnapshots
                SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_LOG_DAY_SIFSNAP_RETENTION, uDword);
			}

			
			// Written regardless of either delete flag.
			uDword = (uint)enBackupToShareOption;
            SetDword(SMSQLKeyStringsBase.CLIENT_COPY_TLOG_TO_SHARE_OPTION, uDword);



			uDword = (uint)((bShDelLogs == true) ? 1 : 0);
			SetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_ENABLE_UTM_KEY, uDword);


			// Follows the same pattern as the snapshot retention: share retention values are
			// written only when share deletion is enabled.
			if(bShDelLogs == true)
			{
				uDword = (uint)iShRetain;
                SetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_NUM_UTM_KEY, uDword);
                SetString(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_DAY_UTM_KEY, shDayRetain.ToString(), null);

				uDword = (uint)((bShDayBasedRentention == true) ? 1 : 0);
				SetDword(SMSQLKeyStringsBase.CLIENT_DELSHARE_KEEP_OPT_UTM_KEY, uDword);
			}	

		} // SetTLSettings




		/// <summary>
		/// Reads the six DBCC option flags, treating any nonzero value as true. With nothing
		/// stored, NOINFOMSG and PHYONLY come back true and the rest false.
		/// </summary>
		public static void GetDBCCOptions(out bool bNoIndex, out bool bAllMsg, out bool bNoMsg, out bool bTabLock, out bool bPhyOnly, out bool bAttachDb)
		{
			uint dwOpVal;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINDEX, 0);						// default false
			bNoIndex = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ALLERRMSG, 0);					// default false
			bAllMsg = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINFOMSG, 1);					// default true
			bNoMsg = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_TABLOCK, 0);						// default false
			bTabLock = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_PHYONLY, 1);						// default true
			bPhyOnly = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ATTACHDB, 0);						// default false
			bAttachDb = (dwOpVal == 0 ) ? false : true;
			return;
		}
		
		/// <summary>
		/// Writes each flag as 0 or 1, in the same order that GetDBCCOptions reads them.
		/// </summary>
		public static void SetDBCCOptions(bool bNoIndex, bool bAllMsg, bool bNoMsg, bool bTabLock, bool bPhyOnly, bool bAttachDb)
		{
			uint dwOpVal;
			
			dwOpVal = (uint)(bNoIndex ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINDEX, dwOpVal);
			dwOpVal = (uint)(bAllMsg ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ALLERRMSG, dwOpVal);
			dwOpVal = (uint)(bNoMsg ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINFOMSG, dwOpVal);
			dwOpVal = (uint)(bTabLock ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_TABLOCK, dwOpVal);
			dwOpVal = (uint)(bPhyOnly ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_PHYONLY, dwOpVal);
			// Runs after NOINFOMSG was written from bNoMsg, so choosing physical-only forces the
			// no-info-messages value to 1 even when bNoMsg is false; moving this above that write
			// would let bNoMsg win.
			if(bPhyOnly)
			{
                SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINFOMSG, 1);
			}
            dwOpVal = (uint)(bAttachDb ? 1 : 0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ATTACHDB, dwOpVal);
		}


		/// <summary>
		/// Uses the same reads and defaults as the parameterless overload, but against the given
		/// key through the key-taking GetDword.
		/// </summary>
		public static void GetDBCCOptions(ref RegistryKey key, out bool bNoIndex, out bool bAllMsg, out bool bNoMsg, out bool bTabLock, out bool bPhyOnly, out bool bAttachDb)
		{
			uint dwOpVal;

            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINDEX, 0);						// default false
			bNoIndex = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ALLERRMSG, 0);					// default false
			bAllMsg = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINFOMSG, 1);					// default true
			bNoMsg = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_TABLOCK, 0);						// default false
			bTabLock = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_PHYONLY, 1);						// default true
			bPhyOnly = (dwOpVal == 0 ) ? false : true;
            dwOpVal = GetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ATTACHDB, 0);						// default false
			bAttachDb = (dwOpVal == 0 ) ? false : true;
			return;
		}
		
		/// <summary>
		/// Writes the six flags to the given key exactly as passed; this overload has no
		/// physical-only override of the no-info-messages value.
		/// </summary>
		public static void SetDBCCOptions(ref RegistryKey key, bool bNoIndex, bool bAllMsg, bool bNoMsg, bool bTabLock, bool bPhyOnly, bool bAttachDb)
		{
			uint dwOpVal;
			
			dwOpVal = (uint)(bNoIndex ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINDEX, dwOpVal);
			dwOpVal = (uint)(bAllMsg ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ALLERRMSG, dwOpVal);
			dwOpVal = (uint)(bNoMsg ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_NOINFOMSG, dwOpVal);
			dwOpVal = (uint)(bTabLock ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_TABLOCK, dwOpVal);
			dwOpVal = (uint)(bPhyOnly ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_PHYONLY, dwOpVal);
            dwOpVal = (uint)(bAttachDb ? 1 : 0);
            SetDword(ref key, SMSQLKeyStringsBase.CLIENT_KEY_DBCC_ATTACHDB, dwOpVal);
		}
		
		

        /// <summary>
        /// Builds the path of the XML next to the calling assembly. CodeBase is a URI; its local
        /// path is the assembly file.
        /// </summary>
        public static String GetRegDataFile()
        {
            // GetCallingAssembly is the assembly of the method that called GetRegDataFile, so a
            // caller in another assembly gets a path beside that assembly instead.
            string dir = new Uri(System.Reflection.Assembly.GetCallingAssembly().CodeBase).LocalPath;
            string path = Path.GetDirectoryName(dir);
            string storepath = Path.Combine(path, CONFIG);
            return storepath;
        }


        public static void Initialize()
        {
            m_strBaseKey = SMSQLKeyStringsBase.CLIENT_KEY;
        }

        /// <summary>
        /// Loads configStore from the XML file and makes sure the local host has a row. If it has
        /// none, the %INIT% template row is copied, its first two columns are set to the
        /// lower-cased host name, and the file is rewritten. Any exception, including a missing
        /// file, shows an error box and clears bInit.
        /// </summary>
        public static void InitializeCfgXml()
        {
            try
            {
                string storepath = GetRegDataFile();
                // Tables[0] below requires the file to define at least one table; with none, the
                // indexer throws into the catch.
                SMConfigBase.configStore.ReadXml(storepath);


                bool fExisting = false;

                object[] rowinit = null;
                int i;

                string serverName;
                // Every row is scanned: a match anywhere sets fExisting, and the last %INIT% row
                // seen becomes the template.
                for (i = 0; (i < configStore.Tables[0].Rows.Count); i++)
                {
                    serverName = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    // A row with no server name aborts with the error box, leaving bInit as it
                    // was.
                    if (serverName == null)
                    {
                        MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The comparison ignores case, e.g. a row holding "SQLHOST" matches the host
                    // name "sqlhost".
                    if (serverName.ToLower() == System.Net.Dns.GetHostName().ToLower())
                        fExisting = true;
                    if (serverName == "%INIT%")
                        rowinit = configStore.Tables[0].Rows[i].ItemArray;
                }

                // Nothing is written when the host already has a row.
                if (fExisting)
                {
                    bInit = true;
                    return;
                }

                string hostname = System.Net.Dns.GetHostName().ToLower();

                // ItemArray returned a copy, so editing rowinit leaves the %INIT% row itself
                // untouched. If no %INIT% row exists, rowinit is null here and the exception lands
                // in the catch.
                rowinit[0] = hostname;
                rowinit[1] = hostname; // config info from the init row
                configStore.Tables[0].Rows.Add(rowinit);
                // Rewrites the whole file from the in-memory DataSet.
                configStore.WriteXml(storepath);
                bInit = true;
            }
            catch (System.Exception)
            {
                MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bInit = false;
            }
        }

        /// <summary>
        /// Runs the same scan as InitializeCfgXml, but for the given server name and on the
        /// configStore already loaded; if nothing has been loaded, Tables[0] throws and the catch
        /// shows the error. The new row keeps szServer's casing, while matching ignores case.
        /// </summary>
        public static void AddServer(string szServer)
        {
            try
            {
                bool fExisting = false;
                object[] rowinit=null;
                int i;
                string serverName;

                for (i = 0; (i < configStore.Tables[0].Rows.Count); i++)
                {
                    serverName = configStore.Tables[0].Rows[i]["ConnectedExchServer"] as string;
                    if (serverName == null)
                    {
                        MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (serverName.ToLower() == szServer.ToLower())
                        fExisting = true;
                    if (serverName == "%INIT%")
                        rowinit = configStore.Tables[0].Rows[i].ItemArray;
                }

                if (fExisting)
                {
                    bInit = true;
                    return;
                }

                rowinit[0] = szServer;
                rowinit[1] = szServer; // config info from the init row
                configStore.Tables[0].Rows.Add(rowinit);
                // AcceptChanges commits the added row, so the DataSet reports no pending changes
                // after the save.
                configStore.AcceptChanges();
                configStore.WriteXml(GetRegDataFile());
                bInit = true;
            }
            catch (Exception)
            {
                MessageBox.Show("The SnapManager Configuration XML is misssing or corrupt.", "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bInit = false;
            }
        }
        
        /// <summary>
        /// Returns the product version string from the SMSQL key on strHost, or null if the key or
        /// value is missing, not a string, or any call throws. The local machine is recognised by a
        /// case-insensitive comparison with the DNS host name, so the remote registry is opened
        /// only for other hosts.
        /// </summary>
        public static string GetSMSQLVersion(string strHost)
		{
			string version = null;
			RegistryKey remoteKey = null;
            RegistryKey baseKey = null;
            string machineName;

			try
			{
                machineName = Dns.GetHostName();
                if (strHost.ToLower() == machineName.ToLower())
                {
                    baseKey = Registry.LocalMachine;
                }
                else
                {
                    baseKey = RegistryKey.OpenRemoteBaseKey(
                        RegistryHive.LocalMachine, strHost);
                }

                // OpenSubKey returns null for a missing key; GetValue then throws and the catch
                // leaves version null.
                remoteKey = baseKey.OpenSubKey(SMSQLKeyStringsBase.SMSQL_KEY);
                object objValue = remoteKey.GetValue(SMSQLKeyStringsBase.PRODUCT_VERSION);
                if (objValue != null)
                {
                    // The as cast yields null for a non-string value such as a DWORD.
                    version = objValue as string;
                }
			}
			catch(Exception)
			{
			}
			return version;
		}


		//
		// DBCC settings related functions
		//


		// new functions to handle new dbcc behavior
		public static void SetDBCCSettings(bool bDBCCAfter, bool bDBCCBefore, bool bUseRecent, bool bUseRecentAdvanced)
		{
			// Writes the four DBCC flags as 0 or 1, and GetDBCCSettings reads them back.
			uint dwOpVal;
			
			dwOpVal = (uint)(bDBCCBefore? 1:0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_DBCCLIVE_BEFORE, dwOpVal);

			dwOpVal = (uint)(bDBCCAfter? 1:0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_DBCCLIVE_AFTER, dwOpVal);

			dwOpVal = (uint)(bUseRecent? 1:0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT, dwOpVal);
			// The advanced flag is stored as 1 only when it is true and bUseRecent is set.
			// Otherwise 0 is stored.
			dwOpVal = (uint)((bUseRecent && bUseRecentAdvanced)? 1:0);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT_ADV, dwOpVal);

		} // SetDBCCSettings

		// new functions to handle new dbcc behavior
		public static void GetDBCCSettings(out bool bDBCCAfter, out bool bDBCCBefore, out bool bUseRecent, out bool bUseRecentAdvanced)
		{
			// The before and after flags read any nonzero value as true, while the two use-recent
			// flags need exactly 1; all default to false.
			uint dwOpVal;
						
			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_DBCCLIVE_AFTER, 0);	// default to do not do checkdb after remote backup
			bDBCCAfter = (dwOpVal == 0) ? false : true;

			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_DBCCLIVE_BEFORE, 0);	// keep this default old style execution of dbcc
			bDBCCBefore = (dwOpVal == 0) ? false : true;

			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT, 0);
			bUseRecent = (dwOpVal == 1) ? true : false;

			dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_BACKUP_USERECENT_ADV, 0);
			bUseRecentAdvanced = (dwOpVal == 1) ? true : false;

		} // GetDBCCSettings


		/// <summary>
		/// Ignoring all logs wins over ignoring replication logs. With both stored as 1 the result
		/// is NOLOGS, with only the replication one it is NOREPLICATION, and otherwise it is ALL.
		/// </summary>
		public static EnumFetchLogbackups GetRestoreOptIgnoreLogs()
		{
			EnumFetchLogbackups eFetchLogBackups = EnumFetchLogbackups.ALL;
			uint dwOpVal = 0;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_ALLLOGS, 0);

			if(dwOpVal == 1)
			{
				eFetchLogBackups = EnumFetchLogbackups.NOLOGS;
				return eFetchLogBackups;
			}

			dwOpVal = 0;
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_REPLOGS, 0);
			if(dwOpVal == 1)
			{
				eFetchLogBackups = EnumFetchLogbackups.NOREPLICATION;
			}

			return eFetchLogBackups;
		}


		/// <summary>
		/// Reads the restore flags, each true only for exactly 1 and false by default. It also
		/// computes the log-fetch choice as GetRestoreOptIgnoreLogs does and reads the share copy
		/// option that GetTLSettings also reads.
		/// </summary>
		public static void GetRestoreOptions(out bool bRecoverNoRestore, out bool bKeepReplication,
			out bool bForceRestore, out bool bNoLogBackup, out bool bLogFailAbort,
			 out EnumFetchLogbackups eFetchLogBackups, out EnumBackupToShareType enBackupToShareOption)
		{
			uint dwOpVal;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_RECOVER_NORESTORE, 0);
			bRecoverNoRestore = (dwOpVal == 1) ? true : false;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_KEEP_REPLICATION, 0);
			bKeepReplication = (dwOpVal == 1) ? true : false;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_FORCE_REPLACE, 0);
			bForceRestore = (dwOpVal == 1) ? true : false;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_NOT_LOGBACKUP, 0);
			bNoLogBackup = (dwOpVal == 1) ? true : false;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_LOGBACKUP_FAILABORT, 0);
			bLogFailAbort = (dwOpVal == 1) ? true : false;

            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_ALLLOGS, 0);
			if (dwOpVal == 1)
			{
				eFetchLogBackups = EnumFetchLogbackups.NOLOGS;
			}
			else
			{
				dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_REPLOGS, 0);
				eFetchLogBackups = (dwOpVal == 1) ? EnumFetchLogbackups.NOREPLICATION : EnumFetchLogbackups.ALL;
			}

			//  get the logs to be kept with the backupset
            dwOpVal = GetDword(SMSQLKeyStringsBase.CLIENT_COPY_TLOG_TO_SHARE_OPTION, (uint)EnumBackupToShareType.STARTUPOPTION);
			// Cast without a range check, as in GetTLSettings.
			enBackupToShareOption = (EnumBackupToShareType)dwOpVal;

			return;
		}

		
		/// <summary>
		/// The parameters are ref but only read, and each is stored as 0 or 1. The two ignore flags
		/// are stored separately, and the readers give ignore-all priority when both are 1.
		/// </summary>
		public static void SetRestoreOptions(ref bool bRecoverNoRestore, 
			ref bool bKeepReplication,
			ref bool bForceRestore,
			ref bool bNoLogBackup,
			ref bool bLogFailAbort, 
			ref bool bIgnoreRepLogs,
			ref bool bIgnoreAllLogs)
		{
			uint dwOpVal = (uint)((bRecoverNoRestore == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_RECOVER_NORESTORE, dwOpVal);

			dwOpVal = (uint)((bKeepReplication == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_KEEP_REPLICATION, dwOpVal);

			dwOpVal = (uint)((bForceRestore == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_FORCE_REPLACE, dwOpVal);

			dwOpVal = (uint)((bNoLogBackup == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_NOT_LOGBACKUP, dwOpVal);

			dwOpVal = (uint)((bLogFailAbort == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_LOGBACKUP_FAILABORT, dwOpVal);

			dwOpVal = (uint)((bIgnoreRepLogs == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_REPLOGS, dwOpVal);

			dwOpVal = (uint)((bIgnoreAllLogs == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_RESTORE_IGNORE_ALLLOGS, dwOpVal);

			return;
		}


		/// <summary>
		/// Writes the ignore flag first and stops there when it is set, leaving the server, NT-auth
		/// and login values as they were. Otherwise it stores NT-auth and the verification server,
		/// and stores the login only when NT authentication is off; GetClientRegistryParams
		/// likewise reads the login only in that case.
		/// </summary>
		public static void SetVerificationSettings(bool bIgnoreVer, bool bNTAuth, string strVerificationServer,
			string strLogin,
			string strMPDir, string strServer)
		{
			uint uDword = (uint)((bIgnoreVer == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_IGNORE_VERIFYSERVER, uDword);

			// dont't go farther

			if(bIgnoreVer == true)
			{
				return;
			}
			uDword = (uint)((bNTAuth == false) ? 0 : 1);
            SetDword(SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_NTAUTH, uDword);
            
            SetString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNT_SERVER, strVerificationServer, strServer);


			// don't proceed farther
			if(bNTAuth == true)
			{
				return;
			}
			//
			// we always remember settings
			//
            SetString(SMSQLKeyStringsBase.CLIENT_KEY_MOUNTSERVER_LOGIN, strLogin, strServer);

			return;
		}

		//
		//  get options from reg
		//
		public static EnumDbccOption GetDbccOptionsMask(EnumDbccOption[] arrayDbccOption)
		{
			// A null array yields all bits set, meaning every option, and an empty array yields 0.
			// For example, {NO_INDEX, TAB_LOCK} gives NO_INDEX | TAB_LOCK.
			EnumDbccOption eDbccOptionsMask = (EnumDbccOption)(0xFFFFFFFF);
			if(arrayDbccOption != null)							// leave as such for all chedck
			{
				eDbccOptionsMask = (EnumDbccOption)(0);
				foreach(EnumDbccOption eOption in arrayDbccOption)
				{
					eDbccOptionsMask = (EnumDbccOption)( (uint)eDbccOptionsMask | (uint)eOption);
				}
			}		
			return eDbccOptionsMask;
		}


		//
		// New util functions
		//
		public static string BuildDbccOptionString(EnumDbccOption eDbccOptions)
		{
			// NO_INDEX adds ", NOINDEX)" first; then any of the other four flags add " WITH " and
			// their names, comma-separated in a fixed order. For NO_INDEX | NO_INFO | PHY_ONLY the
			// result is ", NOINDEX) WITH NO_INFOMSGS, PHYSICAL_ONLY", and a mask with none of
			// these flags gives an empty string.
			string strOption = string.Empty;
			// ATTACH_DB is left out of this group and has no branch below, so it never produces
			// text.
			EnumDbccOption eOptionOthers = (EnumDbccOption)(EnumDbccOption.ERR_ALL | EnumDbccOption.NO_INFO | EnumDbccOption.TAB_LOCK | EnumDbccOption.PHY_ONLY);
			//
			// first no index
			//
			if(((uint)eDbccOptions & (uint)EnumDbccOption.NO_INDEX) == (uint)EnumDbccOption.NO_INDEX)
			{
				strOption += ", ";
				strOption += "NOINDEX";
				strOption += ")";
			}

			//
			// next others
			//

			if(((uint)eDbccOptions & (uint)eOptionOthers) != 0)
			{
				strOption += " WITH ";
				// Tracks whether a name has been written yet, so that commas go only between
				// names.
				bool bFirst = true;
				if(((uint)eDbccOptions & (uint)EnumDbccOption.ERR_ALL) == (uint)EnumDbccOption.ERR_ALL)
				{
					strOption += "ALL_ERRORMSGS";
					bFirst = false;
				}

				if(((uint)eDbccOptions & (uint)EnumDbccOption.NO_INFO) == (uint)EnumDbccOption.NO_INFO)
				{
					if(bFirst == false)
					{
						strOption += ", ";
					}
					strOption += "NO_INFOMSGS";
					bFirst = false;
				}

				if(((uint)eDbccOptions & (uint)EnumDbccOption.TAB_LOCK) == (uint)EnumDbccOption.TAB_LOCK)
				{
					if(bFirst == false)
					{
						strOption += ", ";
					}
					strOption += "TABLOCK";
					bFirst = false;
				}

				if(((uint)eDbccOptions & (uint)EnumDbccOption.PHY_ONLY) == (uint)EnumDbccOption.PHY_ONLY)
				{
					if(bFirst == false)
					{
						strOption += ", ";
					}
					strOption += "PHYSICAL_ONLY";
				}

			}

			return strOption;
		}


		public static EnumDbccOption GetDbccOptions()
		{
			// The all-bits start is replaced with 0 below, so the mask comes only from the flags
			// GetDBCCOptions returns. With nothing stored, this gives NO_INFO | PHY_ONLY.
			EnumDbccOption eDbccOptions = (EnumDbccOption)(0xFFFFFFFF);

			bool bNoIndex = false;
			bool bAllMsg = false;
			bool bNoMsg = true;
			bool bTabLock = false;
			bool bPhyOnly = true;
			bool bAttachDb = false;

			GetDBCCOptions(out bNoIndex, out bAllMsg, out bNoMsg, out bTabLock,
			out bPhyOnly, out bAttachDb);

			eDbccOptions = (EnumDbccOption)(0);
			if(bNoIndex == true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.NO_INDEX);
			}

			if(bAllMsg == true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.ERR_ALL);
			}
			
			if(bNoMsg == true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.NO_INFO);
			}

			if(bTabLock == true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.TAB_LOCK);
			}

			if(bPhyOnly == true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.PHY_ONLY);
			}

			if(bAttachDb== true)
			{
				eDbccOptions = (EnumDbccOption)( (uint)eDbccOptions | (uint)EnumDbccOption.ATTACH_DB);
			}

			return eDbccOptions;
		}

		public static void GetDBCCOptionString(ref string wszDBCCOptions, ref bool bLeaveDbAttached)
		{
            // Runs the stored options through the mask and the text builder; ATTACH_DB adds no
            // text, so it is reported separately through bLeaveDbAttached.
            EnumDbccOption eDbccOptions = GetDbccOptions();
			wszDBCCOptions = BuildDbccOptionString(eDbccOptions);
			// Reset first so that a true passed in does not survive when ATTACH_DB is not set.
			bLeaveDbAttached = false;
			if(((uint)eDbccOptions & (uint)EnumDbccOption.ATTACH_DB) == (uint)EnumDbccOption.ATTACH_DB)
			{
				bLeaveDbAttached = true;
			}
		} // GetDBCCOptionString

	} // class SMConfigBase
} // namespace SMSQLClientCommon
