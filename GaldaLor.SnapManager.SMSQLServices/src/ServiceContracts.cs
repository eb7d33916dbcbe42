/*
 * Declares an XML-serializable list of dataset entries and a set of static helpers that move
 * UTF-16 strings between managed code and native memory. Native strings made here live in COM task
 * memory and are released with the matching CleanUp method, while BSTRs are released with
 * FreeBSTR.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace GaldaLor.SnapManager.SMSQLServices
{
    #region SM DataSet
    [XmlRoot("SMSQL_DataSet"), Serializable]
    public class SmSqlDataSetCollection
    {
        /// <summary>
        /// The untyped ArrayList needs this Type so XmlSerializer knows its entries; each entry is
        /// written as a "DataSets" element inside "DataSetCollection".
        /// </summary>
        [XmlArray("DataSetCollection")]
        [XmlArrayItem(ElementName = "DataSets", Type = typeof(SmSqlDataSets))]
        public ArrayList rgDataSets;
    }
    #endregion SM DataSet

}
namespace SMHelper
{
    using System;
    using System.Runtime.InteropServices;

    internal class StringMarshaler
    {
        public static unsafe void CleanUpNativeComString(char* strNative)
        {
            Marshal.FreeCoTaskMem((IntPtr)strNative);
        }

        public static unsafe char** ManagedToNativeComStringArray(string[] strClrArray)
        {
            if (strClrArray == null)
            {
                return null;
            }

            // One pointer slot per string, so three strings in a 64-bit process take 24 bytes.
            char** strNativeArray = (char**)(void*)(Marshal.AllocCoTaskMem(strClrArray.Length * IntPtr.Size));
            for (int i = 0; i < strClrArray.Length; i++)
            {
                // Each string gets its own null-terminated task-memory block; a null element
                // yields a null pointer in its slot.
                strNativeArray[i] = (char*)Marshal.StringToCoTaskMemUni(strClrArray[i]).ToPointer();
            }

            return strNativeArray;
        }

        public static unsafe void CleanUpNativeComStringArray(char** strArray)
        {
            Marshal.FreeCoTaskMem((IntPtr)strArray);
        }

        public static unsafe string ToManagedString(char* strNative)
        {
            if (strNative == null)
            {
                return null;
            }

            return Marshal.PtrToStringUni((IntPtr)strNative);
        }

        /// <summary>
        /// A null pointer gives null; otherwise characters are read up to the first null character,
        /// and if reading throws, the empty string is returned instead.
        /// </summary>
        public static unsafe string NativeBSTRToManagedString(char* strNative)
        {
            string strClr;

            strClr = String.Empty;
            try
            {
                if (strNative == null)
                {
                    return null;
                }

                strClr = Marshal.PtrToStringUni((IntPtr)strNative);
            }
            catch (Exception)
            {
            }

            return (strClr);
        }

        public static unsafe void CleanUpNativeBSTR(char* strNative)
        {
            if (strNative != null)
            {
                Marshal.FreeBSTR((IntPtr)strNative);
            }
        }


        public static unsafe string NativeToManagedString(char* strNative)
        {
            string strClr;

            strClr = String.Empty;
            try
            {
                if (strNative == null)
                {
                    return null;
                }

                strClr = Marshal.PtrToStringUni((IntPtr)strNative);
            }
            catch (Exception)
            {
            }

            return (strClr);
        }

    }
}
