/*
 * Answers yes/no questions about a selection of SmSqlDatabase entries by reading their mirror
 * status fields, per-volume bSnapVaultPrimary flags and bDataSetEnabled. Each database-list check
 * returns false for a null or empty list and skips null entries. The single-database overloads
 * wrap their argument in a one-item list and call the list versions. QualifyForArchive builds on
 * IsSnapvaultEnableOnAnyVolumeofDB. A separate helper removes duplicate text from a list box in
 * place.
 */
using System;
using System.Collections.Generic;

using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    public static class SmSqlCommonHelper
    {
        /// <summary>
        /// True as soon as one non-null database has either eSnapMirror or eSnapMirrorInfo set to
        /// anything other than SMSQL_SNAPMIRROR_NONE.
        /// </summary>
        public static bool QualifyForSnapMirrorUpdate(List<SmSqlDatabase> dbInfo)
        {
            if ((dbInfo == null) || (dbInfo.Count <= 0))
                return false;

            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null &&
                    (database.eSnapMirror != EnumSnapMirrorStatus.SMSQL_SNAPMIRROR_NONE
                    || database.eSnapMirrorInfo != EnumSnapMirrorStatus.SMSQL_SNAPMIRROR_NONE))
                    return true;
            }

            return false;
        }

        public static bool QualifyForSnapMirrorVerification(List<SmSqlDatabase> dbInfo)
        {
            if ((dbInfo == null) || (dbInfo.Count <= 0))
                return false;

            // Starts as true and is cleared by the first non-null database that is not a system
            // one. A list made only of system or null entries therefore returns false at the next
            // check.
            bool bSystemDB = true;
            //If there are systems database in the list skip them
            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null && database.bSystemDb == false)
                {
                    bSystemDB = false;
                    break;
                }
            }

            if (bSystemDB) //In case the selection contains only System Databases then do not enable Verification
                return false;

            // The PRIMARY match may come from any entry, system databases included. For example,
            // master marked PRIMARY plus an unmirrored user database gives true.
            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null &&
                    database.eSnapMirror == EnumSnapMirrorStatus.SMSQL_SNAPMIRROR_PRIMARY)
                    return true;
            }

            return false;
        }

        public static bool IsSnapvaultEnableOnAnyVolumeofDB(SmSqlDatabase sqldb)
        {
            List<SmSqlDatabase> lstTemp = new List<SmSqlDatabase>();
            lstTemp.Add(sqldb);
            return IsSnapvaultEnableOnAnyVolumeofDB(lstTemp);
        }

        public static bool IsSnapvaultEnableOnAnyVolumeofDB(List<SmSqlDatabase> dbInfo)
        {
            if ((dbInfo == null) || (dbInfo.Count <= 0))
                return false;

            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null)
                {
                    // Reads the first cVolume entries of pVolume, so pVolume must hold at least
                    // that many.
                    for (int i = 0; i < database.cVolume; i++)
                    {
                        if (database.pVolume[i].bSnapVaultPrimary)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the first occurrence of each text and removes later copies. y runs from the end so
        /// a removal does not shift entries still waiting to be compared; e.g. a,b,a,c,b becomes
        /// a,b,c. Items that are not strings compare as null, and two nulls compare as equal.
        /// </summary>
        public static void RemoveDuplicateItems(System.Windows.Forms.ListBox chkListtBox)
        {
            for (int x = 0; x < chkListtBox.Items.Count - 1; x++)
                for (int y = chkListtBox.Items.Count - 1; y > x; y--)
                    if (string.Compare(chkListtBox.Items[x] as string, chkListtBox.Items[y] as string) == 0)
                        chkListtBox.Items.RemoveAt(y);
        }

        public static bool IsSnapvaultEnableOnAllVolumeofDB(SmSqlDatabase sqldb)
        {
            List<SmSqlDatabase> lstTemp = new List<SmSqlDatabase>();
            lstTemp.Add(sqldb);
            return IsSnapvaultEnableOnAllVolumeofDB(lstTemp);
        }

        /// <summary>
        /// Returns false at the first volume whose bSnapVaultPrimary is false. Null entries and
        /// databases with a cVolume of zero are skipped, so a non-empty list of only those returns
        /// true.
        /// </summary>
        public static bool IsSnapvaultEnableOnAllVolumeofDB(List<SmSqlDatabase> dbInfo)
        {
            if ((dbInfo == null) || (dbInfo.Count <= 0))
                return false;

            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null)
                {
                    for (int i = 0; i < database.cVolume; i++)
                    {
                        if (database.pVolume[i].bSnapVaultPrimary == false)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Any error is shown in a warning dialog and treated as false.
        /// </summary>
        public static bool IsDataSetEnabledOnAnyDatabase(List<SmSqlDatabase> dbInfo)
        {
            try
            {
                if ((dbInfo == null) || (dbInfo.Count <= 0))
                    return false;

                foreach (SmSqlDatabase database in dbInfo)
                {
                    if (database != null && database.bDataSetEnabled)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occurred while determining if any of databases being backed up has Dataset Enabled.", ex, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

            return false;
        }


        /// <summary>
        /// True when a non-null entry has bDataSetEnabled. It is also true when the list holds at
        /// least one non-null entry and some volume of any database in the whole list is vault
        /// primary.
        /// </summary>
        public static bool QualifyForArchive(List<SmSqlDatabase> dbInfo)
        {
            if ((dbInfo == null) || (dbInfo.Count <= 0))
                return false;

            foreach (SmSqlDatabase database in dbInfo)
            {
                if (database != null &&
                    (database.bDataSetEnabled || IsSnapvaultEnableOnAnyVolumeofDB(dbInfo)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compares each requested name, ignoring case, against every database of every instance.
        /// Returns true on the first match that has either mirror status set; any exception gives
        /// false.
        /// </summary>
        public static bool QualifyForSnapMirrorUpdate(SmSqlInstances sqlInfo, List<string> lstDatabases)
        {
            try
            {
                if (sqlInfo == null || lstDatabases == null || lstDatabases.Count <= 0)
                    return false;

                foreach (string strDb in lstDatabases)
                {
                    //Look in to the instances
                    for (int i = 0; i < sqlInfo.cInstances; i++)
                    {
                        SmSqlDatabases dbs = sqlInfo.pDbs[i];
                        if (dbs != null)
                        {
                            for (int j = 0; j < dbs.cDBs; j++)
                            {
                                SmSqlDatabase db = dbs.pDb[j];
                                if (db != null && !string.IsNullOrEmpty(db.wszDbName) && db.wszDbName.ToLower() == strDb.ToLower())
                                {
                                    if (db.eSnapMirror != EnumSnapMirrorStatus.SMSQL_SNAPMIRROR_NONE
                                     || db.eSnapMirrorInfo != EnumSnapMirrorStatus.SMSQL_SNAPMIRROR_NONE)
                                        return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
