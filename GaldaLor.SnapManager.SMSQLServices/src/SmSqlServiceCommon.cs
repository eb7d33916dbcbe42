namespace GaldaLor.SnapManager.SMSQLServices
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// Common class for processing exceptions and converting them to error codes
    /// </summary>
    public class SmErrorHandler : Object
    {

        /// <summary>
        /// Process an exception and convert it to an Int32 error code
        ///   and print a trace message as appropriate.
        /// </summary>
        /// <param name="func">Name of the textual description of the function
        ///   for the trace</param>
        /// <param name="ex">Exception to be processed</param>
        /// <returns>COM error code for a the given exception</returns>
        public static int ProcessException(String func, Exception ex)
        {
            // The HRESULT comes from the exception itself, so an exception that carries a specific
            // HResult keeps that value. The trace is written afterwards and does not change the
            // returned code.
            int hr = Marshal.GetHRForException(ex);
            SmTrace.TraceException(func, ex);
            return hr;
        }

        /// <summary>
        /// This only writes a trace line and returns no code. The caller must choose the error code
        /// it reports.
        /// </summary>
        public static void ProcessUnknownException(String func)
        {
            SmTrace.Trace(func + " UnknownException");
        }

    }






    /// <summary>
    /// SmTrace separates managed code non-trace flow and managed code trace flow
    /// SmTrace implements a Singleton
    /// Only setting from AL shuold be change "level" and "path"
    /// </summary>
    public partial class SmTrace
    {
        /// <summary>
        /// Tracing stays off unless GetLevel returns something other than "Off".
        /// </summary>
        public static string _defaultLevel = "Off";    // Default level=Off: no trace will be written.
        public static string _defaultPath = "";          // Default path=: executable path

        /// <summary>
        /// The writer is null except while WriteLine holds the lock.
        /// </summary>
        StreamWriter _writer;
        string fileName;

        static SmTrace _uniqueInstance;

        object _obj;
        public static string level;
        public static string path;

        /// <summary>
        /// SmTrace constructor,
        /// before each construction we first try to get level and path
        /// </summary>
        private SmTrace(string sFileName)
        {
            _obj = new object();
            // level decides whether Trace writes anything at all. The value "Off" turns tracing
            // off entirely.
            level = GetLevel();
            path = GetPath();
            // This joins the two strings with no separator. For example, path "C:\x\" and name
            // "t.log" give "C:\x\t.log", so path must end with its own separator.
            fileName = path + sFileName;
            _writer = null;
        }

        /// <summary>
        /// Get an Instance to the SmTrace object
        /// </summary>
        /// <returns></returns>
        public static SmTrace GetInstance(string sFileName)
        {
            // Only the first call creates the instance, so its sFileName is the one that is kept.
            // File names passed on later calls are ignored.
            if (_uniqueInstance == null)
            {
                // The constructor also sets the static level and path fields. Any changes made to
                // those fields before this point are replaced by GetLevel and GetPath.
                _uniqueInstance = new SmTrace(sFileName);
            }
            return _uniqueInstance;
        }

        /// <summary>
        /// Write trace output to the pre-set file.
        /// </summary>
        public static void Trace(string sMessage)
        {
            // Only trace if it is enabled
            if ((_uniqueInstance != null) && (level != "Off"))
            {
                _uniqueInstance.WriteLine(sMessage);
            }
        }

        /// <summary>
        /// Write and return an error from an a routine
        ///   for a given function name and HRESULT
        /// </summary>
        /// <param name="func">textual name of the function</param>
        /// <param name="hr">Result reported for that function</param>
        public static void TraceError(String func, Int32 hr)
        {
            // format with "0x"
            try
            {
                // A negative code prints in two's complement, so hr = -1 is written as
                // "0xFFFFFFFF" followed by a newline. Trace then adds its own line ending through
                // WriteLine, which leaves a blank line after each error entry.
                string shr = String.Format("0x{0:X}\n", hr);
                SmTrace.Trace(func + " Error: Return Code : " + shr);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Write trace output for a given exception
        /// </summary>
        /// <param name="ex">Exception to be processed</param>
        public static Int32 TraceException(String func, Exception ex)
        {
            // The trace records only ex.Message, not the stack trace or any inner exception. If ex
            // is null, this line throws.
            SmTrace.Trace(String.Format("{0} Exception: {1} ", func, ex.Message));

            // The return value is always -1, whatever the exception. ProcessException ignores it
            // and takes its code from Marshal.GetHRForException.
            return -1; // hResult = E_FAIL;
        }


        void Close()
        {
            if (_writer != null)
            {
                _writer.Flush();
                _writer.Close();
                _writer = null;
            }
        }

        /// <summary>
        /// This also overwrites fileName with the value it is given. When WriteLine passes fileName
        /// itself, the value stays the same.
        /// </summary>
        void CreateStreamWriter(string szFileName)
        {
            fileName = szFileName;

            // Generating the full path pointing to the trace file
            string szPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            szPath = System.IO.Path.Combine(szPath, szFileName);

            // AppendText creates the file if it does not exist and adds to the end if it does. A
            // missing directory or a denied write makes this throw, and WriteLine swallows that
            // exception.
            _writer = System.IO.File.AppendText(szPath);
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Each message closes any open writer, reopens the file in append mode, writes one line
        /// and closes it again. The file is therefore never held open between messages, and every
        /// line is flushed to disk before the call returns.
        /// </summary>
        void WriteLine(string sMessage)
        {

            // Every exception inside this block is swallowed. A failure to open or write the trace
            // file never reaches the caller, and the message is simply lost.
            try
            {
                // ensure only one writer can access file at any time
                Monitor.Enter(_obj);
                // This clears a writer that an earlier call might have left open before a new one
                // is created, so only one writer exists at a time.
                Close();
                // fileName already carries the path prefix that the constructor added.
                // CreateStreamWriter then places that whole string under the directory of the
                // executing assembly, unless it is already an absolute path.
                CreateStreamWriter(fileName);
                string fStr;
                fStr = FormatMessage(sMessage);
                _writer.WriteLine(fStr);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // This runs even if the open or the write failed, so the writer is flushed, closed
                // and set back to null before the lock is released. Because _writer is null again,
                // the next call starts from a clean state.
                Close();
                Monitor.Exit(_obj);
            }
        }
    }

    public partial class SmTraceHelper : IDisposable
    {
        /// <summary>
        /// _msg starts as an empty string. _begin and _end start as null until they are assigned.
        /// </summary>
        public String _msg = ""; // if we do not initialize the string to ""
        public String _begin; // they end up being null.
        public String _end;            // and then cause the Visual C# compiler warning

        // CA1063
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // OnDispose runs only when Dispose is called directly with true. A call with false
            // does nothing.
            if (disposing)
            {
                this.OnDispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // This tells the runtime that no finalizer needs to run for an object that has already
            // been disposed.
            GC.SuppressFinalize(this);
        }

    }








    /// <summary>
    /// Marchaler classes for converting structures between C and C#
    /// </summary>
    public class StringMarshaler : Object
    {
        /*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply no conditions are set.
		 */

        public static unsafe void CleanUpNativeComString(UInt16* strNative)
        {


            // The memory must have come from the COM task allocator. A null pointer is skipped, so
            // it is fine to call this for a field that was never set.
            if (strNative != null)
                Marshal.FreeCoTaskMem(new IntPtr((void*)strNative));
        }

        /// <summary>
        ///  Serial parsing of unicode string to become a String in manage world.
        /// </summary>
        /// <param name="strNative"></param>
        public static unsafe String NativeBSTRToManagedString(UInt16* strNative)
        {
            // A null pointer gives null. If the conversion throws, the result is String.Empty, so
            // callers can tell a missing string apart from a failed one.
            String strManaged = null;
            strManaged = String.Empty;
            try
            {
                    if (strNative == null)
                        return null;
                    // PtrToStringUni reads UTF-16 characters up to the first null character and
                    // ignores the BSTR length prefix. A string with an embedded null character is
                    // cut short at that point.
                    strManaged = Marshal.PtrToStringUni((IntPtr)((void*)strNative));
            }
            catch (Exception )
            {
            }
            return strManaged;
        }

        /// <summary>
        /// Parsing String Memory.
        /// </summary>
        /// <param name="strNative"></param>
        public static unsafe void CleanUpNativeBSTR(UInt16* strNative)
        {
            // This is only for BSTRs. Freeing a BSTR through FreeCoTaskMem, or task memory through
            // FreeBSTR, would use the wrong allocator.
            if (strNative != null)
                Marshal.FreeBSTR(new IntPtr((void*)strNative));
        }


        public static unsafe String NativeToManagedString(UInt16* strNative)
        {
            String strManaged = null;
            strManaged = String.Empty;
            try
            {
                    if (strNative == null)
                        return null;
                    // This reads up to the first null character. A null pointer gives null, and a
                    // conversion failure gives String.Empty.
                    strManaged = Marshal.PtrToStringUni((IntPtr)((void*)strNative));
            }
            catch (Exception)
            {
            }
            return strManaged;
        }

    }


    public class ArrayMarshaler : Object
    {
    }

    public class IntArrayMarshaler : Object
    {
        /*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply.
		 */


        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            // The array must have been allocated with the COM task allocator and must not be used
            // after this call. A null pointer is allowed, because FreeCoTaskMem ignores zero.
            IntPtr ptr = new IntPtr((void*)nativeArray);
            Marshal.FreeCoTaskMem(ptr);
        }


    }

    public class Int64ArrayMarshaler : Object
    {
        /*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply.
		 */


        public static unsafe void CleanUpNativeData(Int64* nativeArray)
        {
            IntPtr ptr = new IntPtr((void*)nativeArray);
            Marshal.FreeCoTaskMem(ptr);
        }


    }

    public class BoolArrayMarshaler : Object
    {
        /*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply.
		 */


        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            // The native bool values are handled as 4-byte integers, so the pointer type is
            // Int32*.
            IntPtr ptr = new IntPtr((void*)nativeArray);
            Marshal.FreeCoTaskMem(ptr);
        }


    }

    public class DoubleArrayMarshaler : Object
    {
        /*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply.
		 */


        public static unsafe void CleanUpNativeData(Double* nativeArray)
        {
            IntPtr ptr = new IntPtr((void*)nativeArray);
            Marshal.FreeCoTaskMem(ptr);
        }


    }

    public class LongArrayMarshaler : Object
    {
		/*
		 * Need to do this to reclaim allocated memory for  c# string fields only.
		 * The other members of the structure will be released automatically by the runtime.
		 * The runtime can not release memory for strings it seems.
		 * Other non struct methods here don't have their own CleanUpNativeData methods.
		 * The PInVoke marshaling rules that apply for structures apply.
		 */


        public static unsafe void CleanUpNativeData(Int32* nativeArray)
        {
            IntPtr ptr = new IntPtr((void*)nativeArray);
            Marshal.FreeCoTaskMem(ptr);
        }


    }

    public class StringArrayMarshaler : Object
    {
    }

    /*
     * dictionary of: SmSqlSqlServer objects.
	 */
    public partial class SmSqlServersMarshaler
    {
        /// <summary>
        /// The runtime calls this method by name when it resolves a custom marshaler, and it
        /// requires this exact signature. The cookie is ignored, and every call after the first
        /// returns the same shared instance.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            // Several threads can reach this check during their first calls, and each may create
            // its own marshaler. After those first calls, the last one assigned is the instance
            // that is kept.
            if (marshaler == null)
                marshaler = new SmSqlServersMarshaler();
            return marshaler;
        }

        /// <summary>
        /// This is empty because nothing on the managed side needs to be released. Only native
        /// memory needs cleanup.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            // Returning -1 tells the runtime that this marshaler does not handle a fixed-size
            // value type.
            return -1;
        }


        private static SmSqlServersMarshaler marshaler = null;
    }
    /*
     * ArrayList of: SmSqlInstance objects.
	 */
    public partial class SmSqlInstancesMarshaler
    {

        /// <summary>
        /// The cookie is ignored here as well, and the same single instance is used for every
        /// parameter that names this marshaler.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlInstancesMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlInstancesMarshaler marshaler = null;
    }
    /*
	 * ArrayList of: SmSqlDatabase Objects.
	 */
    public partial class SmSqlDatabasesMarshaler
    {

        /// <summary>
        /// There is one shared instance per marshaler type, and the cookie has no effect.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDatabasesMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlDatabasesMarshaler marshaler = null;

    }
    /*
	 * SmSqlDatabase Object.
	 */
    public partial class SmSqlDatabaseMarshaler
    {

        /// <summary>
        /// There is one shared instance for all calls, so the marshaler must not keep any per-call
        /// state in fields.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDatabaseMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlDatabaseMarshaler marshaler = null;
    }


    public partial class SmSqlAGMarshaler
    {

        /// <summary>
        /// The cookie is ignored, and the shared instance is created on first use.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlAGMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlAGMarshaler marshaler = null;
    }


    public partial class SmSqlAGReplicaMarshaler
    {

        /// <summary>
        /// The cookie is ignored, and the shared instance is created on first use.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlAGReplicaMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlAGReplicaMarshaler marshaler = null;
    }
    /*
     * ArrayList of: SmSqlDatabase objects.
	 */
    public partial class SmSqlAGDatabaseMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlAGDatabaseMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlAGDatabaseMarshaler marshaler = null;
    }

    

    /*
     * SmSqlHost Object.
	 */
    public partial class SmSqlSQLHostMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlSQLHostMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlSQLHostMarshaler marshaler = null;
    }


    /*
	 * SmSqlFileGroup Object.
	 */
    public partial class SmSqlFileGroupMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlFileGroupMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlFileGroupMarshaler marshaler = null;
    }

    /*
	 * SmSqlDbLogFile Object.
	 */
    public partial class SmSqlDbLogFileMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDbLogFileMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDbLogFileMarshaler marshaler = null;
    }


    /*
	 * SmSqlBackup Object.
	 */
    public partial class SmSqlBackupInMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupInMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlBackupInMarshaler marshaler = null;
    }


    /*
     * ArrayList of: SmSqlBackup objects.
	 */
    public partial class SmSqlBackupDbInMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupDbInMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlBackupDbInMarshaler marshaler = null;
    }

    /*
     * SmSqlCoBackupInfo Object.
	 */
    public partial class SmSqlCoBackupInfoMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlCoBackupInfoMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlCoBackupInfoMarshaler marshaler = null;
    }
    /*
     * ArrayList of: SmSqlBackup objects.
	 */
    public partial class SmSqlBackupDataInfoMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupDataInfoMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlBackupDataInfoMarshaler marshaler = null;
    }

    /*
     * ArrayList of: SmSqlBackupDbOut objects.
	 */
    public partial class SmSqlBackupDbOutMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupDbOutMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlBackupDbOutMarshaler marshaler = null;
    }


    /*
	 * SmSqlBackup Object.
	 */
    public partial class SmSqlBackupOutMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupOutMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlBackupOutMarshaler marshaler = null;
    }

    /*
	 * SmSqlBackupAllOut Object.
	 */
    public partial class SmSqlBackupAllOutMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupAllOutMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlBackupAllOutMarshaler marshaler = null;
    }

    


    /*
     * SmSqlBackupResult Object.
	 */
    public partial class SmSqlBackupResultMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupResultMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }



        private static SmSqlBackupResultMarshaler marshaler = null;
    }

    /*
     * ArrayList of: SmSqlBackupResult objects.
	 */
    public partial class SmSqlBackupResultsMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlBackupResultsMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlBackupResultsMarshaler marshaler = null;
    }

    /*
	 * SmSqlRestore Object.
	 */
    public partial class SmSqlRestoreInMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlRestoreInMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlRestoreInMarshaler marshaler = null;
    }
    /*
     * ArrayList of: SmSqlRestore objects.
	 */
    public partial class SmSqlRestoreDbInMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlRestoreDbInMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlRestoreDbInMarshaler marshaler = null;
    }

    /*
	 * SmSqlNewRestorePath Object.
	 */
    public partial class SmSqlNewRestorePathMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlNewRestorePathMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlNewRestorePathMarshaler marshaler = null;
    }



    /*
	 * SmSqlRestoreByVdikReplicas Object.
	 */
    public partial class SmSqlRestoreByVdiskReplicasMarshaler
    {

        /// <summary>
        /// The cookie is ignored, and the shared instance is created on first use.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlRestoreByVdiskReplicasMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlRestoreByVdiskReplicasMarshaler marshaler = null;
    }

    /*
	 * SmSqlRestoreLogByVdisk Object.
	 */
    public partial class SmSqlRestoreLogByVdiskMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlRestoreLogByVdiskMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlRestoreLogByVdiskMarshaler marshaler = null;
    }

    /*
	 * SmSqlRestoreLogOneByVdisk Object.
	 */
    public partial class SmSqlRestoreLogOneByVdiskMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlRestoreLogOneByVdiskMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        private static SmSqlRestoreLogOneByVdiskMarshaler marshaler = null;
    }

    /*
     * SmSqlDataSetByVdiskLogDb Object.
	 */
    public partial class SmSqlDataSetByVdiskLogDbMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetByVdiskLogDbMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDataSetByVdiskLogDbMarshaler marshaler = null;
    }
    /*
	 * SmSqlDataSetByVdiskLogInstance Object.
	 */
    public partial class SmSqlDataSetByVdiskLogInstanceMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetByVdiskLogInstanceMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDataSetByVdiskLogInstanceMarshaler marshaler = null;
    }


    /*
	 * SmSqlDataSetByVdiskLogs Object.
	 */
    public partial class SmSqlDataSetByVdiskLogsMarshaler
    {
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetByVdiskLogsMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        private static SmSqlDataSetByVdiskLogsMarshaler marshaler = null;
    }

    /*
	 * SmSqlDataSetByVdisk Object.
	 */
    public partial class SmSqlDataSetByVdiskMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetByVdiskMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlDataSetByVdiskMarshaler marshaler = null;
    }

    /*
	 * SmSqlDataSetBackup Object.
	 */
    public partial class SmSqlDataSetBackupMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetBackupMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDataSetBackupMarshaler marshaler = null;
    }

    /*
	 * SmSqlDataSetFileGroup Object.
	 */
    public partial class SmSqlDataSetFileGroupMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetFileGroupMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }
        private static SmSqlDataSetFileGroupMarshaler marshaler = null;
    }

    /*
	 * SmSqlDataSetDatabase Object.
	 */
    public partial class SmSqlDataSetDatabaseMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetDatabaseMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDataSetDatabaseMarshaler marshaler = null;
    }

    /*
     * ArrayList of: SmSqlBackup objects.
	 */
    public partial class SmSqlDataSetDatabasesMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetDatabasesMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlDataSetDatabasesMarshaler marshaler = null;
    }
    /*
     * ArrayList of: SmSqlDataSetInstance objects.
	 */
    public partial class SmSqlDataSetInstancesMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlDataSetInstancesMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlDataSetInstancesMarshaler marshaler = null;
    }


    /*
	 * SmSqlCloneMultiDbPerDisk Object.
	 */
    public partial class SmSqlSnapInfoMultiDbPerDiskMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlSnapInfoMultiDbPerDiskMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlSnapInfoMultiDbPerDiskMarshaler marshaler = null;
    }
    /*
	 * ArrayList of: SmSqlCloneMultiDbPerDisk objects.
	 */
    public partial class SmSqlSnapInfosMultiDbPerDiskMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlSnapInfosMultiDbPerDiskMarshaler();
            return marshaler;
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlSnapInfosMultiDbPerDiskMarshaler marshaler = null;
    }


    /*
	 * SmSqlConfigIn Object.
	 */
    public partial class SmSqlConfigInMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlConfigInMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlConfigInMarshaler marshaler = null;
    }

    /*
     * SmSqlSnapshotDeletePreview Object.
	 */
    public partial class SmSqlSnapshotDeletePreviewMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlSnapshotDeletePreviewMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlSnapshotDeletePreviewMarshaler marshaler = null;
    }

    /*
     * SmSqlSnapshotDeletePreviewList Object.
	 */
    public partial class SmSqlSnapshotDeletePreviewListMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlSnapshotDeletePreviewListMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmSqlSnapshotDeletePreviewListMarshaler marshaler = null;
    }

    /*
     * MountSnapshotInfo Object.
	 */
    public partial class MountSnapshotInfoMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new MountSnapshotInfoMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static MountSnapshotInfoMarshaler marshaler = null;
    }
    /*
     * ArrayList of: MountInfo objects.
	 */
    public partial class MountInfoMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new MountInfoMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static MountInfoMarshaler marshaler = null;
    }

    /*
	 * SmNotifyInfo Object.
	 */
    public partial class SmNotifyInfoMarshaler
    {

        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmNotifyInfoMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }


        private static SmNotifyInfoMarshaler marshaler = null;
    }

    /*
	 * ArrayList of: SmsqlClusterNode Objects.
	 */
    public partial class SmSqlClusterNodesMarshaler
    {

        /// <summary>
        /// The cookie is ignored, and the shared instance is created on first use.
        /// </summary>
        public static object GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new SmSqlClusterNodesMarshaler();
            return marshaler;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }


        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        private static SmSqlClusterNodesMarshaler marshaler = null;
    }
}
