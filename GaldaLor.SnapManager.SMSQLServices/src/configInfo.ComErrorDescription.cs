using System;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    public partial class SMSQLErrors
    {
        /// <summary>
        /// The system's description of an HRESULT that the error map does not hold; with
        /// bWithCode the code is appended in hexadecimal.
        /// </summary>
        public static String GetComErrorDescription(uint hr, bool bWithCode)
        {
            Exception e = Marshal.GetExceptionForHR((int)hr);
            String str = (e != null) ? e.Message : String.Empty;
            if (bWithCode)
            {
                str = String.Format("{0} (0x{1:X8})", str, hr);
            }
            return str;
        }
    }
}
