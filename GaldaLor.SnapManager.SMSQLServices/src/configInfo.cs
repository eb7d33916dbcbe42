/*
 * Captures errors as plain serializable records and looks up text for known error codes.
 * SmException copies message, source, stack and code from a .NET, COM or WCF communication
 * exception, or from another SmException, and turns an inner exception into a one-element list of
 * SmException, recursing down the inner chain. SMSQLErrors fills a small code-to-text map once in
 * its static constructor; GetErrorDescription reads it under a lock and hands unmapped codes to
 * GetComErrorDescription.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace GaldaLor.SnapManager.SMSQLServices
{
    [Serializable]
    public class SmException
    {
        public String Type;
        public List<SmException> InnerException;
        public String HelpLink;
        public String Source;
        public String Resolution;
        public String Description;
        public String StackTrace;
        public String Message;
        public String Detail;
        public uint ErrorCode;
        public SmSqlBackupResult BackupResult;
        public SmSqlBackupResults BackupResults;
        public SmSqlRestoreResult RestoreResult;

        /// <summary>
        /// InnerException ends up as the same list object as e's, not a copy, so adding to one
        /// shows in both; Type is taken from e's runtime type, not from e.Type.
        /// </summary>
        public SmException(SmException e)
        {
            HelpLink = e.HelpLink;
            Message = e.Message;
            Source = e.Source;
            StackTrace = e.StackTrace;
            Type = e.GetType().ToString();
            Resolution = e.Resolution;
            Description = e.Description;
            Detail = e.Detail;
            ErrorCode = e.ErrorCode;
            BackupResult = e.BackupResult;
            BackupResults = e.BackupResults;
            RestoreResult = e.RestoreResult;
            if ((InnerException = e.InnerException) != null)
            {
                if (InnerException.Count > 0)
                {
                    InnerException = e.InnerException;
                }
            }
        } // SmException

        /// <summary>
        /// The signed HRESULT keeps its bit pattern as unsigned, so -2147467259 becomes 2147500037.
        /// InnerException stays null when there is no inner exception; otherwise the inner one is
        /// converted through the System.Exception constructor.
        /// </summary>
        public SmException(System.Runtime.InteropServices.COMException e)
        {
            HelpLink = e.HelpLink;
            Message = e.Message;
            Source = e.Source;
            StackTrace = e.StackTrace;
            Type = e.GetType().ToString();
            ErrorCode = (uint)e.ErrorCode;
            if (e.InnerException != null)
            {
                if (InnerException == null)
                {
                    InnerException = new List<SmException>();
                }
                InnerException.Add(new SmException(e.InnerException));
            }
        } // SmException

        public SmException(System.ServiceModel.CommunicationException e)
        {
            // ErrorCode comes from Marshal.GetHRForException, which yields the HRESULT for the
            // exception.
            ErrorCode = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(e);
            HelpLink = e.HelpLink;
            Message = e.Message;
            Source = e.Source;
            StackTrace = e.StackTrace;
            Type = e.GetType().ToString();
            if (e.InnerException != null)
            {
                if (InnerException == null)
                {
                    InnerException = new List<SmException>();
                }
                InnerException.Add(new SmException(e.InnerException));
            }
        } // SmException

        public SmException(System.Exception e)
        {
            ErrorCode = (uint)System.Runtime.InteropServices.Marshal.GetHRForException(e);
            HelpLink = e.HelpLink;
            Message = e.Message;
            Source = e.Source;
            StackTrace = e.StackTrace;
            Type = e.GetType().ToString();
            // InnerException is still null on entry, so the else branch always runs: unlike the
            // COM and communication constructors, this one always leaves a list, empty when there
            // is no inner exception.
            if ((InnerException != null) && (e.InnerException != null))
            {
                InnerException.Add(new SmException(e.InnerException));
            }
            else if (InnerException == null)
            {
                InnerException = new List<SmException>();
                if (e.InnerException != null)
                {
                    InnerException.Add(new SmException(e.InnerException));
                }
            }
        } // SmException

        /// <summary>
        /// BackupResult, BackupResults and RestoreResult are left null here.
        /// </summary>
        public SmException(uint ErrorCode, String Message, String Source, String Detail, String StackTrace)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Source = Source;
            this.Detail = Detail;
            this.StackTrace = StackTrace;
            Type = String.Empty;
            InnerException = null;
            HelpLink = String.Empty;
            Resolution = String.Empty;
            Description = String.Empty;
        } // SmException
        public SmException(uint ErrorCode, String Message, String Source)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Source = Source;
            this.Detail = Message; /* Assign same value for backward compatiblity */
            StackTrace = String.Empty;
            Type = String.Empty;
            InnerException = null;
            HelpLink = String.Empty;
            Resolution = String.Empty;
            Description = String.Empty;
        } // SmException
        public SmException(uint ErrorCode, String Message)
        {
            this.ErrorCode = ErrorCode;
            this.Message = Message;
            this.Detail = String.Empty;
            StackTrace = String.Empty;
            Type = String.Empty;
            InnerException = null;
            HelpLink = String.Empty;
            Source = String.Empty;
            Resolution = String.Empty;
            Description = String.Empty;
        } // SmException
        /// <summary>
        /// Every other field keeps its default, so the strings, the inner list and the result
        /// objects are null.
        /// </summary>
        public SmException(uint ErrorCode)
        {
            this.ErrorCode = ErrorCode;
        } // SmException
        /// <summary>
        /// ErrorCode stays 0 here, unlike the parameterless constructor, which uses uint.MaxValue.
        /// </summary>
        public SmException(String Message)
        {
            this.Message = Message;
        } // SmException
        public SmException()
        {
            ErrorCode = uint.MaxValue;
            Message = String.Empty;
            Detail = String.Empty;
            StackTrace = String.Empty;
            Type = String.Empty;
            InnerException = null;
            HelpLink = String.Empty;
            Source = String.Empty;
            Resolution = String.Empty;
            Description = String.Empty;
            BackupResult = null;
        } // SmException
    }

    [Serializable]
    public partial class SMSQLErrors
    {
        /// <summary>
        /// Keys are signed ints, so GetErrorDescription casts the unsigned code to int before the
        /// lookup; only Initialize adds entries.
        /// </summary>
        private static IDictionary<int, String> errorMap = new Dictionary<int, String>();

        /// <summary>
        /// The runtime runs this once before the class is first used, so the map is complete before
        /// any lookup.
        /// </summary>
        static SMSQLErrors()
        {
            Initialize();
        } // static SMSQLErrors

        private static void Initialize()
        {

            errorMap.Add(-2147221164, "SnapManager initialization failed. "
                + "SnapManager is not installed on the specified SQL Server or some of the specified SQL cluster nodes.");
            errorMap.Add(1722, "SnapManager initialization failed. "
                + "The specified SQL Server is not running, or the SQL Server name is incorrect.");
            errorMap.Add(-2147016654, "\n\nPlease make sure the user account running SnapManager server has the proper user rights enabled to read the SQL configuration objects in active directory. You can change this user account from \"Options | Run SnapManager As\" menu.");
        } // Init
        /// <summary>
        /// hr is cast to int: 1722 looks up 1722 directly, while 2147746132 wraps in the default
        /// unchecked context to -2147221164 and hits the first entry. The finally releases the lock
        /// before the KeyNotFoundException thrown for a missing key reaches the catch, which then
        /// takes the text from GetComErrorDescription(hr, false).
        /// </summary>
        public static String GetErrorDescription(uint hr)
        {
                Object _lock;
                String str;
                str = String.Empty;
                
                try {

                    _lock = errorMap;
                    Monitor.Enter(_lock);
                    try
                    {
                     str = errorMap[(int) hr];
                    }
                    finally
                     {
                         Monitor.Exit(_lock);
                     }
                }
                catch (KeyNotFoundException)
                 {
                     str = GetComErrorDescription(hr, false);
                 }
               
                return str;
            
        } // GetDescription
    }
}
