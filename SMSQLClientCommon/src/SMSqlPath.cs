/*
 * Path helpers. Several methods just forward to the Win32 path wrappers in
 * SMHelper.SMWin32Adapter, passing StringBuilder buffers by reference so the wrapper can rewrite
 * them. IsLocalDisk checks a disk name against SmLunList entries. ReplaceFilePathWithNewDrive
 * moves a file or directory path from one drive letter or mount folder to another. It uses
 * PathIsDirectory, PathAddBackslash and PathRemoveBackslash so that a directory path comes back in
 * the same trailing-backslash form it arrived in.
 */
using System;
using System.Text;
using System.Windows.Forms;

using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    public class SmSqlPath
    {
        public static void PathRemoveBackslash(ref StringBuilder lpszPath)
        {
            SMHelper.SMWin32Adapter._PathRemoveBackslash(ref lpszPath);
        }

        public static bool PathAppend(ref StringBuilder lpszPath, StringBuilder pszMore)
        {
            return SMHelper.SMWin32Adapter._PathAppend(ref lpszPath, pszMore);
        }

        /// <summary>
        /// Returns false only when the disk matches a listed entry, compared case-insensitively,
        /// that is flagged bGaldaLorDisk. Null input or no match counts as local.
        /// </summary>
        public static bool IsLocalDisk(ref string wszDisk, ref SmLunList pVldList)
        {
            if (wszDisk == null || pVldList == null)
            {
                return true;
            }

            // The first matching entry decides, and later duplicates are ignored. The loop bound
            // comes from cwVLDs rather than the array length, so that count must not exceed the
            // size of rgVLDInfo.
            for (long i = 0; i < pVldList.cwVLDs; ++i)
            {
                if (wszDisk.ToLower() == pVldList.rgVLDInfo[i].strVLD.ToLower())
                {
                    if (pVldList.rgVLDInfo[i].bGaldaLorDisk == true)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return true;
        }

        public static bool PathSearchAndQualify(StringBuilder lpszPath, out StringBuilder lpszFullyQualifiedPath, uint cchFullyQualifiedPath)
        {
            return SMHelper.SMWin32Adapter._PathSearchAndQualify(lpszPath, out lpszFullyQualifiedPath, cchFullyQualifiedPath);
        }

        /// <summary>
        /// Single-letter drives just swap the first character: "E:\data\x.mdf" with old "E" and new
        /// "F" gives "F:\data\x.mdf". Otherwise each drive becomes a root ending in a backslash: up
        /// to three characters becomes its first letter plus ":\" (so "E:" and "E:\" both give
        /// "E:\"), and longer values get a trailing backslash. Returns false, leaving
        /// wszNewFilePath untouched, when the old root occurs more than once in the path.
        /// </summary>
        public static bool ReplaceFilePathWithNewDrive(ref string wszFilePath, ref string wszOldDrive, ref string wszNewDrive, ref string wszNewFilePath)
        {
            int iOldDriveLength = wszOldDrive.Length;
            int iNewDriveLength = wszNewDrive.Length;

            if (iOldDriveLength == 1 && iNewDriveLength == 1)
            {
                // Expects a non-empty path. Everything after its first character is kept
                // unchanged.
                wszNewFilePath = wszNewDrive[0] + wszFilePath.Substring(1, wszFilePath.Length - 1);                
                return true;
            }

            StringBuilder strOldDriveName = new StringBuilder(SMSQLKeyStringsBase.MAX_PATH);
            StringBuilder strNewDriveName = new StringBuilder(SMSQLKeyStringsBase.MAX_PATH);

            if (iOldDriveLength <= 3)
            {
                strOldDriveName = new StringBuilder(wszOldDrive[0] + ":\\");
            }
            else
            {
                strOldDriveName = new StringBuilder(wszOldDrive);
                PathAddBackslash(ref strOldDriveName);
            }

            if (iNewDriveLength <= 3)
            {
                strNewDriveName = new StringBuilder(wszNewDrive[0] + ":\\");
            }
            else
            {
                strNewDriveName = new StringBuilder(wszNewDrive);
                PathAddBackslash(ref strNewDriveName);
            }

            bool bAppendBackSlash = false;
            StringBuilder strFilePath = new StringBuilder(wszFilePath);
            // A directory without a trailing backslash gets one, so that a path equal to a mount
            // folder still matches the normalised old root, which ends in a backslash. The flag
            // strips the backslash again after replacement.
            if (PathIsDirectory(strFilePath))
            {
                int len = strFilePath.Length;
                if (strFilePath[len - 1] != '\\')
                {
                    PathAddBackslash(ref strFilePath);
                    bAppendBackSlash = true;
                }
            }

            string strNewFilePath = strFilePath.ToString();
            // Equal first and last indexes mean zero or one occurrence. With zero occurrences,
            // Replace changes nothing, and the original path comes back with true.
            if (strNewFilePath.IndexOf(strOldDriveName.ToString()) == strNewFilePath.LastIndexOf(strOldDriveName.ToString()))
            {
                strNewFilePath = strNewFilePath.Replace(strOldDriveName.ToString(), strNewDriveName.ToString());

                wszNewFilePath = strNewFilePath;

                if (bAppendBackSlash)
                {
                    StringBuilder strPath = new StringBuilder(wszNewFilePath);
                    PathRemoveBackslash(ref strPath);
                    wszNewFilePath = strPath.ToString();
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public static void PathAddBackslash(ref StringBuilder lpszPath)
        {
            SMHelper.SMWin32Adapter._PathAddBackslash(ref lpszPath);
        }

        public static bool PathIsDirectory(StringBuilder lpszPath)
        {
           return SMHelper.SMWin32Adapter._PathIsDirectory(lpszPath);
            
        }

        public static void GetHostName(ref string strHostName)
        {
            strHostName = System.Net.Dns.GetHostName();
        }
    }
}
