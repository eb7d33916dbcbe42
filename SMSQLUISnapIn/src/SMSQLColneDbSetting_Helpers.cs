/*
 * Validates and summarises a SQL Server backup, verification or clone request built in a
 * tree-based wizard, and passes progress events on to a status dialog. Most checks read the
 * selected database tree nodes. Each node's Tag is an SMNode whose m_Data dictionary holds the
 * database object under "DATA", and the parent node holds the instance's SmSqlDatabases the same
 * way. PreOnBackup runs the storage and mode checks in turn and returns false at the first one
 * that refuses. Backup type codes are shared: 0 for a full backup, 1 for a transaction log backup,
 * 2 for verification only. Index lists built from selection codes and group lists are kept
 * parallel, so position p in each list describes one item.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using SMUIBaseLib;
using System.Data.SqlClient;
using System.Management;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Static helpers with no shared state; each result comes only from the arguments and from the
    /// user's answers to message boxes.
    /// </summary>
    public class SMSQLBackUpHelper
    {


        #region Check_SnapMirrored
        /// <summary>
        /// Returns true as soon as one selected database reports a status other than not-mirrored
        /// in either eSnapMirror or eSnapMirrorInfo, since either field alone marks it as mirrored.
        /// An empty list returns false.
        /// </summary>
        public static bool CheckSnapMirror(ref List<TreeNode> lstDBNames)
        {
            bool bIsDbMirrored = false;
            for (int i = 0; i < lstDBNames.Count; i++)
            {
                TreeNode selDb = lstDBNames[i];
                // A node whose Tag is not an SMNode, or whose dictionary lacks "DATA", raises an
                // exception here rather than being skipped.
                SMNode snData = (selDb.Tag as SMNode);
                Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;

                if (dbSel.eSnapMirror != EnumSnapMirrorStatus.SMDB_MIRROR_STATUS_NONSNAPMIRRORED)
                {
                    bIsDbMirrored = true;
                }
                if (dbSel.eSnapMirrorInfo != EnumSnapMirrorStatus.SMDB_MIRROR_STATUS_NONSNAPMIRRORED)
                {
                    bIsDbMirrored = true;
                }
                // Stops at the first mirrored database because the answer cannot change after
                // that.
                if (bIsDbMirrored == true)
                    break;
            }
            return bIsDbMirrored;
        }
        #endregion

        #region Check_Backup_Set_With_VLD
        /// <summary>
        /// Refuses the selection when a non-system database on the local host sits on a LUN flagged
        /// as a mount point root. With no VLD list there is nothing to check, so the selection is
        /// accepted. Returns false after warning once for each offending database, and true
        /// otherwise.
        /// </summary>
        public static bool IsSelectedBackupSetsOK(
              ref SmSqlInstances pDBs, ref List<TreeNode> lstDBs, ref SmLunList m_pVldList)
        {
            if (m_pVldList == null)
            {
                return true;
            }

            string strLocal = null;
            Hashtable hsMountPSLuns = new Hashtable();

            int i;

            // Collects the names of mount-point-root LUNs as keys. Hashtable.Add throws if the
            // same name appears twice with the flag set.
            for (i = 0; i < m_pVldList.cwVLDs; i++)
            {
                if (m_pVldList.rgVLDInfo[i].bMountPointRoot)
                {
                    hsMountPSLuns.Add(m_pVldList.rgVLDInfo[i].strVLD, true);
                }
            }

            bool bFoundMountPSRoot = false;

            for (int j = 0; j < lstDBs.Count; j++)
            {
                TreeNode selDb = lstDBs[j];
                SMNode snData = (selDb.Tag as SMNode);
                Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;


                // The parent tree node is the instance, and its server name gives the host that is
                // compared with pDBs.wszHost below.
                SMNode snInstData = (selDb.Parent.Tag as SMNode);
                Dictionary<object, object> dicInstData = (Dictionary<object, object>)snInstData.m_Data;
                SmSqlDatabases dbInst = dicInstData["DATA"] as SmSqlDatabases;

                // strLocal is overwritten for each database, so the host comparison always uses
                // the current database's own instance.
                SMSQLHelper.GetSQLServerHostName(dbInst.wszServer, ref strLocal);
                // System databases are never checked against mount point roots.
                if (false == dbSel.bSystemDb)
                {
                    List<string> lstDBLns = new List<string>();
                    int dbLnSets = 0;
                    // Fills lstDBLns with the database's disk names. These are the keys looked up
                    // in hsMountPSLuns.
                    SMSQLConfigHelper.GetNonDupDatabaseDisksListString(ref dbSel, ref dbLnSets, ref lstDBLns);
                    for (int nDiskCf = 0; nDiskCf < lstDBLns.Count; nDiskCf++)
                    {
                        // A LUN that is not in the table yields null, which Convert.ToBoolean
                        // turns into false, so only flagged LUNs match. Databases on other hosts
                        // are never refused here.
                        if ((strLocal == pDBs.wszHost) && System.Convert.ToBoolean(hsMountPSLuns[lstDBLns[nDiskCf]]))
                        {
                            string strMessage = string.Format("The selected database {0} is on LUN {1} which is a mount point root.\n\n" +
                                                       "You cannot backup a database that resides on a mount point root LUN.",
                                                        dbSel.wszDbName, lstDBLns[nDiskCf]);

                            MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                                                 MessageBoxIcon.Asterisk);
                            bFoundMountPSRoot = true;
                            // Leaves only this database's disk loop. Later databases are still
                            // checked and can each show their own message.
                            break;
                        }
                    }
                }
            }

            return (!bFoundMountPSRoot);
        }
        #endregion

        #region Check_Backup_SystemDB_Only
        /// <summary>
        /// True when every selected node holds a system database; an empty list also gives true.
        /// Stops at the first user database.
        /// </summary>
        public static bool IsSelectedBackupSystemDbsOnly(List<TreeNode> lstDBs)
        {
            bool bIsSystemDbOnly = true;

            for (int j = 0; j < lstDBs.Count; j++)
            {
                TreeNode selDb = lstDBs[j];
                SMNode snData = (selDb.Tag as SMNode);
                Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;
                if (false == dbSel.bSystemDb)
                {
                    bIsSystemDbOnly = false;
                    break;
                }

            }
            return bIsSystemDbOnly;
        }
        #endregion

        #region Check_Back_DB_With_Verify_ServerVersion()
        /// <summary>
        /// Decides whether the verification server can verify the selected databases. Returns false
        /// with no message when no verification server name is set. Version codes below 2 are
        /// refused as stale data, and codes above 8 accept any database. For codes 2 to 8, the
        /// first database with a version above 8 triggers prompts that decide the result.
        /// </summary>
        public static bool CheckBackDbWithVerifyServerVersion(ref SmSqlInstances pDBs,
                     ref List<TreeNode> lstDBs, ref SMSQLAgent m_Agent)
        {

            if (m_Agent.m_Data.m_strMountSvrName == "")
            {
                return false;
            }
            else
            {
                // A version below 2 is treated as inconsistent agent data and is refused after
                // telling the user to refresh.
                if (m_Agent.m_Data.m_lVerifySqlVersion < 2)
                {
                    MessageBox.Show("SnapManager for SQL Server detected a data mismatch. Refresh the Backup/Verfication process by pressing F5, or restart the Backup Wizard.",
                                             SMSQLResource.MSG_TITLE, MessageBoxButtons.OK,
                                             MessageBoxIcon.Exclamation);
                    return false;
                }
                if (m_Agent.m_Data.m_lVerifySqlVersion > 8) // Verification from SQL Server 2005 will be allowed anywhere
                {
                    return true;
                }
                else
                {
                    // Must be SQL Server2000
                    for (int j = 0; j < lstDBs.Count; j++)
                    {
                        TreeNode selDb = lstDBs[j];
                        SMNode snData = (selDb.Tag as SMNode);
                        Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                        SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;


                        SMNode snInstData = (selDb.Parent.Tag as SMNode);
                        Dictionary<object, object> dicInstData = (Dictionary<object, object>)snInstData.m_Data;
                        SmSqlDatabases dbInst = dicInstData["DATA"] as SmSqlDatabases;

                        // Example: a verification server reporting 8 and a database reporting 9
                        // reach this prompt, while a database reporting 8 is passed over.
                        if (dbSel.lDbSqlVersion > 8)
                        {
                            string strMessage = string.Format(
                              "You cannot use a SQL Server 2000 ({0}) as the verification server to verify database from SQL Server {1}, whose version is SQL Server 2005 or later.\n\n" +
                              "Select a SQL Server 2005 as the verification server. Select a new verification server?",
                              m_Agent.m_Data.m_strMountSvrName,
                              dbInst.wszServer);
                            // Yes means choosing another server, so false sends the wizard back.
                            // No leads to a second prompt asking whether to continue even though
                            // verification will fail.
                            if (DialogResult.Yes == MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                return false;
                            }
                            else
                            {
                                if (DialogResult.Yes == MessageBox.Show("Continue with the current verification setting?\n\nWARNING: The Backup verification will fail if you continue.",
                                         SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    return true;   // continue backup set if they want to.
                                }
                                else
                                {
                                    return false;   // go back to backup set creation target if they don't.
                                }
                            }
                        }
                    }
                }
            }
            // Reached when no selected database is newer than the verification server.
            return true;
        }
        #endregion

        #region Check_Log_Backup_with_SimpleRecovery_Mode()
        /// <summary>
        /// Checks a log backup against databases that use the simple recovery model. If none do, it
        /// returns true; if all do, it shows an error and returns false. For a mix it asks the user
        /// and returns the answer, and the simple-mode databases are left out.
        /// </summary>
        public static bool
           CheckLogBackupSimpleMode(
            ref SmSqlInstances pDBs,
            ref List<TreeNode> lstDBs)
        {
            bool bIsSimpleMode = false;
            int nCounter = 0;
            // Two forms of the same list are built: strMessageList for the all-simple message and
            // strDbs for the partial prompt, which indents each entry.
            List<string> strDbs = new List<string>();
            string strMessageList = "";
            for (int j = 0; j < lstDBs.Count; j++)
            {
                TreeNode selDb = lstDBs[j];
                SMNode snData = (selDb.Tag as SMNode);
                Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;

                SMNode snInstData = (selDb.Parent.Tag as SMNode);
                Dictionary<object, object> dicInstData = (Dictionary<object, object>)snInstData.m_Data;
                SmSqlDatabases dbInst = dicInstData["DATA"] as SmSqlDatabases;

                if (dbSel.bSimpleRecoveryMode)
                {
                    nCounter++;
                    bIsSimpleMode = true;
                    strMessageList += dbInst.wszServer
                        + " : " + dbSel.wszDbName;
                    strMessageList += "\n";
                    strDbs.Add(dbInst.wszServer + " : " + dbSel.wszDbName);

                }
            }
            if (bIsSimpleMode)
            {
                string strMessage;
                // The count is compared with the whole selection. For example, 3 simple out of 3
                // selected blocks the backup, while 1 of 3 asks whether to continue. An empty
                // selection never gets here because bIsSimpleMode stays false.
                if (nCounter == lstDBs.Count)
                {
                    strMessage = string.Format("Transaction log backups of the selected databases are not allowed because they use the \"Simple\" recovery model.\n\n{0}\n" +
                      "Please select \"Full database\" backup type to backup databases that use the \"Simple\" recovery model.", strMessageList);
                    MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                else
                {
                    strMessage = "Transaction log backups for the following databases will not be performed as these databases use the \"Simple\" recovery model.";
                    for (int i = 0; i < strDbs.Count; i++)
                    {
                        strMessage += "\n ";
                        strMessage += strDbs[i];
                    }
                    if (DialogResult.Yes == MessageBox.Show(strMessage, SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region Check_Stream_Based_Database_For_Verification
        /// <summary>
        /// Applies the same pattern to verification. Databases whose nMultiDBsDiskID equals the
        /// stream marker have streaming backups that cannot be verified. All streaming blocks
        /// verification, some streaming asks whether to go on, and none returns true.
        /// </summary>
        public static bool
           CheckStreamBasedDatabaseForVerification(ref SmSqlInstances pDBs,
                                                      ref List<TreeNode> lstDBs)
        {
            bool bIsStreamBasedDBs = false;
            int nCounter = 0;
            string strMessageList = "";
            for (int j = 0; j < lstDBs.Count; j++)
            {
                TreeNode selDb = lstDBs[j];
                SMNode snData = (selDb.Tag as SMNode);
                Dictionary<object, object> dicData = (Dictionary<object, object>)snData.m_Data;
                SmSqlDatabase dbSel = dicData["DATA"] as SmSqlDatabase;

                SMNode snInstData = (selDb.Parent.Tag as SMNode);
                Dictionary<object, object> dicInstData = (Dictionary<object, object>)snInstData.m_Data;
                SmSqlDatabases dbInst = dicInstData["DATA"] as SmSqlDatabases;

                // Only this marker value counts as streaming; every other disk ID is treated as
                // snapshot-based.
                if (dbSel.nMultiDBsDiskID == SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                {
                    nCounter++;
                    bIsStreamBasedDBs = true;
                    strMessageList += dbInst.wszServer
                        + " : " + dbSel.wszDbName;
                    strMessageList += "\n";
                }
            }
            if (bIsStreamBasedDBs)
            {
                string strMessage;
                if (nCounter == lstDBs.Count)
                {
                    strMessage = string.Format(
                        "The backups of all selected databases are streaming based backups. Verification of streaming based backup sets is not supported.\n\n{0}",
                        strMessageList);
                    MessageBox.Show(strMessage,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return false;
                }
                else
                {
                    // In the partial case, continuing leaves the listed streaming databases
                    // unverified.
                    strMessage = string.Format(
                       "The following databases do not have Snapshot based backups that need to be verified.\n\n{0}\nContinue?", strMessageList);
                    if (DialogResult.Yes ==
                        MessageBox.Show(strMessage,
                        SMSQLResource.MSG_TITLE,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region Get_Backup_Lists()
        /// <summary>
        /// Unpacks each of the first nSelected codes in pCheck into parallel server, database and
        /// filegroup lists, appending to whatever they already hold. Bits 28 to 31 hold the server
        /// index (0 to 15), bits 16 to 27 the database index (0 to 4095) and bits 8 to 15 the
        /// filegroup index; the low eight bits are not read. Example: 0x20050300 gives server 2,
        /// database 5, filegroup 3.
        /// </summary>
        public static void GetBackupLists(
            ref List<int> setSvrList,
            ref List<int> setDbList,
            ref List<int> setFgList,
            ref SmSqlInstances pDBs,
            int nSelected,
            ref int[] pCheck,
            bool bLogBackup)
        {
            int nGroup;
            for (int i = 0; i < (int)nSelected; i++)
            {
                nGroup = pCheck[i];
                // The uint mask widens nGroup to long, so a code with the top bit set still gives
                // a server index from 8 to 15 rather than a negative number.
                int nSvrIndex = (int)((nGroup & 0xF0000000) >> 28);
                int nDbIndex = (int)((nGroup & 0x0FFF0000) >> 16);
                int nFgIndex = (int)((nGroup & 0x0000FF00) >> 8);

                // This test is reached only for whole-database codes (0xFF), and then the server
                // and database indexes must exist in pDBs or the indexing throws.
                if (nFgIndex == 0xFF && pDBs.pDbs[nSvrIndex].pDb[nDbIndex].cVolume > 1)
                {
                    setSvrList.Add((int)nSvrIndex);
                    setDbList.Add((int)nDbIndex);
                    setFgList.Add(-1);
                    continue;
                }

                setSvrList.Add((int)nSvrIndex);
                setDbList.Add((int)nDbIndex);
                // A filegroup index of 0xFF means the whole database and is stored as -1. Any
                // other value is kept as is.
                setFgList.Add(nFgIndex == 0xFF ? -1 : (int)nFgIndex);

            }
        }
        /// <summary>
        /// Builds the same parallel lists for deletion. The server index comes from arrInstances[i]
        /// and the database index from pCheck[i], with no unpacking. The filegroup index is 0, so
        /// each entry records filegroup 0. Both arrays need at least nSelected entries.
        /// </summary>
        public static void GetBackupListsForDelete(
            ref List<int> setSvrList,
            ref List<int> setDbList,
            ref List<int> setFgList,
            ref SmSqlInstances pDBs,
            int nSelected,
            ref int[] pCheck,
            ref int[] arrInstances,
            bool bLogBackup)
        {
            for (int i = 0; i < (int)nSelected; i++)
            {
                int nSvrIndex = (int)arrInstances[i];
                int nDbIndex = (int)pCheck[i];
                int nFgIndex = 0;

                if (nFgIndex == 0xFF &&
                    pDBs.pDbs[nSvrIndex].pDb[nDbIndex].cVolume > 1)
                {
                    setSvrList.Add((int)nSvrIndex);
                    setDbList.Add((int)nDbIndex);
                    setFgList.Add(-1);
                    continue;
                }
                setSvrList.Add((int)nSvrIndex);
                setDbList.Add((int)nDbIndex);
                setFgList.Add(nFgIndex == 0xFF ? -1 : (int)nFgIndex);
            }
        }
        #endregion

        #region GetBackupGroup()

        /// <summary>
        /// True when some position p holds nDBIndex in the database list and nInstIndex in the
        /// instance list at the same time. Lists of different length are compared only up to the
        /// shorter one.
        /// </summary>
        private static bool ContainsDbOfInstance(List<int> pDBGrp, List<int> pInstGrp, int nDBIndex, int nInstIndex)
        {
            for (int p = 0; p < pDBGrp.Count && p < pInstGrp.Count; p++)
            {
                if (pDBGrp[p] == nDBIndex && pInstGrp[p] == nInstIndex)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up backup groups in parallel lists, where pGroupList[j][m] is a database index and
        /// pGroupListInst[j][m] the instance index of the same member; each inner pair must have
        /// matching lengths. Both outputs start as new empty lists and are returned that way when
        /// nothing matches.
        /// </summary>
        public static void GetBackupGroup(int nInstID, int nDBID,
            List<List<int>> pGroupList, List<List<int>> pGroupListInst,
            out List<int> pInstGrp, out List<int> pDBGrp)
        {
            pDBGrp = new List<int>();
            pInstGrp = new List<int>();
            for (int i = pGroupList.Count, j = 0; j < i; j++)
            {
                for (int k = pGroupList[j].Count, m = 0; m < k; m++)
                {
                    // If nDBID is -1, every group that contains any database of instance nInstID
                    // is gathered. A group is skipped when its first database, with its instance,
                    // is already in the result, which stops the same group being added once for each of its
                    // members.
                    if (nDBID == -1)
                    {
                        if (nInstID == pGroupListInst[j][m]
                            && pGroupList[j].Count > 0)
                        {
                            // The group's first member stands for the whole group. For example,
                            // groups {3,4} and {7} all on instance 1, with nInstID 1, give pDBGrp
                            // {3,4,7} and pInstGrp {1,1,1}. Each group is added once, even though
                            // {3,4} matches twice.
                            int nDBIndex = pGroupList[j][0];
                            if (!ContainsDbOfInstance(pDBGrp, pInstGrp, nDBIndex, pGroupListInst[j][0]))
                            {
                                pDBGrp.AddRange(pGroupList[j]);
                                pInstGrp.AddRange(pGroupListInst[j]);
                            }
                        }
                    }
                    else
                    {
                        if (nInstID == pGroupListInst[j][m] &&
                                  nDBID == pGroupList[j][m])
                        {
                            // The outputs become the very list objects stored in pGroupList and
                            // pGroupListInst, not copies, so a caller that changes them changes
                            // the group lists too. The break leaves only the member loop, so a
                            // later group holding the same pair would replace this result.
                            pDBGrp = pGroupList[j];
                            pInstGrp = pGroupListInst[j];
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Checking_Of_Other_parameters()
        /// <summary>
        /// Loads the DBCC and transaction log settings into the ref and out parameters, then warns
        /// about risky or slow choices for the backup type. Returns false when the user declines a
        /// warning and true otherwise. All loaded values are already set when false is returned.
        /// </summary>
        public static bool
        CheckAndGetOtherBackupParmaters(
            ref bool bNoTruncated,
            ref bool bSnapshotSIF,
            ref bool bDelSIFSnapshot,
            ref float fKeepSIFShot,
            ref bool bDBCCBefore,
            ref bool bDBCCAfter,
            int m_nBackType,
            bool bTLBkAfter,
            out bool bRetentionInExcess,
            ref EnumBackupToShareType enBackupToShareOption,
            ref bool bShDelLogs,
            ref int iShRetain,
            ref float shDayRetain,
            ref bool bShDayBasedRentention
            )
        {
            bRetentionInExcess = true;
            bool bPhysicalAndLogical = false;
            bool bCheckStructureOnly = false;
            // Overwrites the incoming bDBCCAfter and bDBCCBefore. The physical and structure-only
            // flags are read but stay local.
            SMSQLClientCommon.SMConfigBase.GetDBCCSettings(out bDBCCAfter,
            out bDBCCBefore, out bPhysicalAndLogical, out bCheckStructureOnly);
            int dwSifSnapShotNew = 0;
            float dwSifSnapShotRetaintionDays = 0;
            bool skipForceSnapshotDeletionCloning = false;
            // These starting values are always replaced, because GetTLSettings must assign its out
            // parameters.
            EnumBackupToShareType dwBackupToShareOption =
                       EnumBackupToShareType.DB_SHARE_TYPE_TLOG_FOLDER_TSNAP;
            SMSQLClientCommon.SMConfigBase.GetTLSettings(out bSnapshotSIF,
                          out bDelSIFSnapshot, out bNoTruncated, out dwSifSnapShotNew,
                          out dwSifSnapShotRetaintionDays, out skipForceSnapshotDeletionCloning, out dwBackupToShareOption,
                          out bShDelLogs, out iShRetain, out shDayRetain, out bShDayBasedRentention);
            // When the skip flag is set, bRetentionInExcess is false and fKeepSIFShot takes the
            // day value; otherwise it takes the integer count converted to float. Example: flag
            // set with 7.5 days gives 7.5.
            bRetentionInExcess = !skipForceSnapshotDeletionCloning;
            enBackupToShareOption = dwBackupToShareOption;
            if (skipForceSnapshotDeletionCloning)
            {
                fKeepSIFShot = dwSifSnapShotRetaintionDays;
            }
            else
            {
                fKeepSIFShot = dwSifSnapShotNew;
            }
            // The truncation warning applies to log backups and to full backups followed by a log
            // backup; verification (type 2) never shows it.
            if (m_nBackType == 1 ||
                (m_nBackType == 0
                        && bTLBkAfter != false))
            {
                if (bNoTruncated)
                {
                    if (DialogResult.Yes != MessageBox.Show("The option to truncate the transaction log after backup is disabled." +
                        "It may be impossible to maintain a contiguous sequence of transaction log backups that are required to restore and play forward all transaction log backups for a restored database.\n\n" +
                     "Select \"Options | Backup Setting\" menu to disable this option.\n\nContinue?",
                      SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return false;
                    }
                }
            }

            // The DBCC warning applies only to full backups.
            if (m_nBackType == 0)
            {
                if (bDBCCBefore || bDBCCAfter)
                {
                    if (DialogResult.Yes != MessageBox.Show("You select to run DBCC CHECKDB with the live database before and/or after full database Snapshot backup. It may take a long time to finish the task(s).\n\n" +
                                       "Select \"Options | Backup Setting\" menu to disable this option.\n\nContinue?",
                       SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return false;
                    }
                }
            }
            return true; // everything is fine..
        }
        #endregion

        #region PreOnBackup()
        /// <summary>
        /// Gate run before a backup, log backup or verification starts. It sets nShot and later
        /// resets m_BackupData.m_nSelected to 0. It then runs the storage and mode checks and
        /// returns false at the first one that fails or that the user cancels.
        /// </summary>
        public static bool
           PreOnBackup(
             ref SMSQLAgent m_Agent,
             ref SMSQLBackupData m_BackupData,
             ref List<TreeNode> m_lstDBNodes,
             ref float nShot)
        {

            // No instance data means no LUNs were found, so nothing can be backed up.
            if (m_Agent.m_Data.m_pDBs == null)
            {
                MessageBox.Show("SnapManager failed to detect any Data WELDEFEN LUNs connected to this computer. SnapManager for SQL Server can not back up any databases.", SMSQLResource.MSG_TITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // nShot is assigned before the range check, so the caller sees the value even when the
            // check fails.
            nShot = m_BackupData.m_SnapKeep;
            if (m_BackupData.m_nBackType == 2)
            {
                // For verification, the count must lie between 1 and FILER_MAX_SNAPSHOT inclusive.
                if (nShot
                    > SMSQLKeyStrings.FILER_MAX_SNAPSHOT || nShot < 1)
                {
                    MessageBox.Show("Invalid number of Snapshot copies to verify.",
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return false;
                }
            }

            int nTasks = 0;
            SmSqlInstances pDBs = m_Agent.m_Data.m_pDBs;
            for (int i = 0; i < (int)pDBs.cInstances; i++)
            {
                // An instance with 65535 or more databases only draws a warning, and the user may
                // carry on.
                if (pDBs.pDbs[i].cDBs >= 0xFFFF)
                {
                    string strTaskName = string.Format("WARNING: There are {0} databases on server instance {1}. \n" +
                      "The number of databases on the server exceeds the maximum number of databases supported by this version of SnapManager for SQL Server. ",
                      pDBs.pDbs[i].cDBs,
                      pDBs.pDbs[i].wszServer);
                    strTaskName += "Unexpected error may occur if you continue to use SnapManager for SQL Server before reducing the number of the databases.\n\n";
                    strTaskName += "Continue?";

                    if (DialogResult.Yes
                        != MessageBox.Show(strTaskName,
                        SMSQLResource.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return false;
                    }
                }
                // nTasks sums the filegroup counts of every database on every instance.
                int nDBFGs = 0;
                for (int j = 0; j < (int)pDBs.pDbs[i].cDBs; j++)
                {
                    nDBFGs += (int)pDBs.pDbs[i].pDb[j].cFGs;
                }
                nTasks += nDBFGs;

            }
            nTasks += 10; // extra work for verification
            m_BackupData.m_nSelected = 0;

            // The mount-point check runs for every backup type. The simple-mode check runs only
            // for log backups, and the streaming check only for verification.
            if (!IsSelectedBackupSetsOK(ref pDBs, ref m_lstDBNodes,
                                                ref m_Agent.m_Data.m_pVldList))
            {
                return false;
            }
            if (m_BackupData.m_nBackType == 1 &&
                !CheckLogBackupSimpleMode(ref pDBs, ref m_lstDBNodes))
            {
                return false;
            }

            if (m_BackupData.m_nBackType == 2 &&
                !CheckStreamBasedDatabaseForVerification(ref pDBs, ref m_lstDBNodes))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Get_Backup_Paramaters_Summary
        /// <summary>
        /// Builds the multi-line summary text for a backup, clone or verification request from
        /// pBackupData, the agent's verification server name and the client settings. Any exception
        /// is swallowed, and the text built so far is returned, possibly empty.
        /// </summary>
        public static string GetBackupParametersSummary(
                  ref SMSQLBackupData pBackupData,
                  ref SMSQLAgent sqlAgent,
                  bool bClone)
        {
            string strBackURI = string.Empty;
            try
            {
                // m_VerifyBtn selects the verification-only summary; otherwise the text starts
                // with Clone or Backup.
                if (!pBackupData.m_VerifyBtn)
                {
                    if (bClone)
                    {
                        strBackURI += "\nClone";
                    }
                    else
                    {
                        strBackURI += "\nBackup";
                    }
                    SmSqlGuiConfig Config = new SmSqlGuiConfig();
                    // Config is loaded fresh on each call, so the naming and truncation lines show
                    // the client settings at that moment.
                    Config.GetClientRegistryParams();
                    if (pBackupData.m_nBackType == 0)
                    {

                        if (Config.m_bUseRecent)
                        {
                            strBackURI += " Naming convention: Generic";
                        }
                        else
                        {
                            strBackURI += " Naming convention: Unique";
                        }

                        // Clones share the full-backup lines except the sentence naming the backup
                        // type.
                        if (!bClone)
                        {
                            strBackURI += "\nThis is a Full database backup.";
                        }

                        if (pBackupData.m_bLogBackupAfter)
                        {
                            strBackURI += "\nRun transaction log backup after full database backup: Yes\n";
                        }
                        else
                        {
                            strBackURI += "\nRun transaction log backup after full database backup: No\n";
                        }
                        if (Config.m_bNoTruncateLog)
                        {
                            strBackURI += "\nTransaction logs will be truncated after backup: No";
                        }
                        else
                        {
                            strBackURI += "\nTransaction logs will be truncated after backup: Yes";
                        }

                        // Retention lines appear only when deletion of old backups is on.
                        // m_bNewUtm chooses between the count-or-days wording and the
                        // management-group wording.
                        if (pBackupData.m_bDelCmd)
                        {
                            strBackURI += string.Format("\nKeep the latest {0} full backups.", pBackupData.m_SnapKeep);

                            if (pBackupData.m_bNewUtm)
                            {
                                if (pBackupData.m_bUtmDays)
                                {
                                    // m_bUtmDays decides whether m_fUtmKeep is shown as days or as
                                    // a number of backups.
                                    strBackURI += string.Format("\nRetain up-to-the-minute restore ability for backups generated in the most {0} days.\n", pBackupData.m_fUtmKeep);
                                }
                                else
                                {
                                    strBackURI += string.Format("\nRetain up-to-the-minute restore ability for the recent {0} backups.\n", pBackupData.m_fUtmKeep);
                                }
                            }
                            else
                            {
                                if (pBackupData.m_bDelRetainUpMin)
                                {
                                    strBackURI += "\nRetain up-to-the-minute restore ability for older backups in other management groups: Yes\n";
                                }
                                else
                                {
                                    strBackURI += "\nRetain up-to-the-minute restore ability for older backups in other management groups: No\n";
                                }
                            }
                        }
                        if (pBackupData.m_bBkVerify)
                        {
                            strBackURI += string.Format("Verify snapshot after backup(run DBCC) on {0}: Yes\n",
                                sqlAgent.m_Data.m_strMountSvrName);
                        }
                    }
                    else if (pBackupData.m_nBackType == 1)
                    {
                        strBackURI += "\nThis is a Transaction log backup.";
                        if (pBackupData.m_bDelCmd)
                        {
                            strBackURI += string.Format("\nKeep the latest {0} log backups.", pBackupData.m_SnapKeep);
                        }

                        if (pBackupData.m_bBkVerify)
                        {
                            strBackURI += "\nVerify log backup upon completion: Yes";
                        }
                        else
                        {
                            strBackURI += "\nVerify log backup upon completion: No";
                        }

                        if (Config.m_bNoTruncateLog)
                        {
                            strBackURI += "\nTransaction logs will be truncated after backup: No";
                        }
                        else
                        {
                            strBackURI += "\nTransaction logs will be truncated after backup: Yes";
                        }
                    }
                }
                else
                {
                    // The verification summary names the count from m_SnapKeep and the
                    // verification server.
                    strBackURI += "\nDatabase Verification Only.";
                    strBackURI += string.Format("Verify last {0} backups on {1}",
                        pBackupData.m_SnapKeep, sqlAgent.m_Data.m_strMountSvrName);
                }
                // Management group lines are skipped for log backups, and an unlisted retention
                // value adds nothing.
                if (pBackupData.m_nBackType != 1)
                {
                    switch (pBackupData.m_nRetent)
                    {
                        case EnumRetentionType.unchanged:
                            strBackURI += "\nBackup/Verification Management Group: Standard";
                            break;
                        case EnumRetentionType.daily:
                            strBackURI += "\nBackup/Verification Management Group: Daily";
                            break;
                        case EnumRetentionType.weekly:
                            strBackURI += "\nBackup/Verification Management Group: Weekly";
                            break;
                        case EnumRetentionType.monthly:
                            strBackURI += "\nBackup/Verification Management Group: All";
                            break;
                        default:
                            break;
                    }
                }
                if (pBackupData.m_bUpdateMirror)
                {
                    strBackURI += "\nUpdate SnapMirror after operation: Yes";
                }
                else
                {
                    strBackURI += "\nUpdate SnapMirror after operation: No";
                }

                // Run-command details are left out for clones. Each command block appears only
                // when IsValidForRun reports it usable, and it then lists host, path and
                // arguments.
                if (!bClone)
                {
                    if (pBackupData.m_RunCmdPre.IsValidForRun())
                    {
                        strBackURI += "\nRun Command Before Operation: Yes";
                        strBackURI += "\nRun Command Host Name:";
                        strBackURI += pBackupData.m_RunCmdPre.m_strHost;
                        strBackURI += "\nCommand Path:";
                        strBackURI += pBackupData.m_RunCmdPre.m_strPath;
                        strBackURI += "\nCommand Arguments:";
                        strBackURI += pBackupData.m_RunCmdPre.m_strArgs;
                    }
                    else
                    {
                        strBackURI += "\nRun Command Before Operation: No";
                    }
                    if (pBackupData.m_RunCmdPost.IsValidForRun())
                    {
                        strBackURI += "\nRun Command After Operation: Yes";
                        strBackURI += "\nRun Command Host Name:";
                        strBackURI += pBackupData.m_RunCmdPost.m_strHost;
                        strBackURI += "\nCommand Path:";
                        strBackURI += pBackupData.m_RunCmdPost.m_strPath;
                        strBackURI += "\nCommand Arguments:";
                        strBackURI += pBackupData.m_RunCmdPost.m_strArgs;
                    }
                    else
                    {
                        strBackURI += "\nRun Command After Operation: No";
                    }
                }
            }
            catch (Exception)
            { }
            return strBackURI;
        }
        #endregion

        #region Backup Structure
        /// <summary>
        /// Holds backup options as public fields with no behaviour. The run command is split into
        /// separate host, path and argument strings.
        /// </summary>
        public class SMSQLBackupStructure
        {
            public bool m_bLogBackupAfter;
            public bool m_bRunLiveDBCCBefore;
            public bool m_bRunLiveDBCCAfter;
            public bool m_bLogBkSnapshotSIF;
            public bool m_bDelSIFSnapshot;
            public bool m_bNoTruncateLog;
            public string m_strRunCmdHost;
            public string m_strRunCmdPath;
            public string m_strRunCmdArgs;
            public bool m_bUpdateMirror;
            public int m_nBackType;
        }
        #endregion

        #region  InitializeBkupTreeForNASorSAN
        /// <summary>
        /// Rebuilds the backup tree so it shows only selectable databases whose bOnSMB equals
        /// bSelectNAS. The old root is dropped and the type map replaced before the provider is
        /// attached, and InitializeCtrl then builds the new tree. Nodes[0] must exist after
        /// InitializeCtrl, or the indexing throws.
        /// </summary>
        public static void InitializeBkupTreeForNASorSAN(bool bSelectNAS, SMSQLBackupTree treeBkup, SMSQLBackupProvider m_Provider)
        {
            TreeNode root = treeBkup.GetRoot();

            if (root != null)
                ((TreeView)treeBkup).Nodes.Remove(root);

            // A new empty map replaces the old one, so entries from the previous build cannot
            // remain.
            treeBkup.m_mapTypes = new Dictionary<string, SMNodeType>();
            ISMTree iSMTree = treeBkup;
            iSMTree.TreeProvider = (ISMTreeProvider)m_Provider;
            iSMTree.InitializeCtrl();
            ((TreeView)treeBkup).Nodes[0].Expand();

            foreach (TreeNode subnode in ((TreeView)treeBkup).Nodes[0].Nodes)
            {
                subnode.Expand();
                // Walks backwards so that removing a node does not shift the indexes still to be
                // visited.
                for (int i = subnode.Nodes.Count - 1; i >= 0; i--)
                {
                    TreeNode databaseNode = (TreeNode)subnode.Nodes[i];
                    // Because || stops at the first true test, unselectable nodes are removed
                    // before the cast to SmSqlDatabase is tried.
                    if (treeBkup.IsSelectable(databaseNode) == false
                        || ((SmSqlDatabase)((Dictionary<object, object>)(databaseNode.Tag as SMNode).m_Data)["DATA"]).bOnSMB != bSelectNAS)
                    {
                        databaseNode.Remove();

                    }
                }
            }
        }
        #endregion

        #region IsDifferentStorageFromSameHost
        /// <summary>
        /// Tells whether adding firstSelectedNode to the group selected in treeGroup would mix SMB
        /// and non-SMB storage on one host. The non-federated group, matched by name ignoring case,
        /// accepts anything and gives false. Otherwise the first group member found in m_lstDBNodes
        /// on firstSelectedNode's host decides: true when its bOnSMB differs. No such member gives
        /// false.
        /// </summary>
        public static bool IsDifferentStorageFromSameHost(TreeNode firstSelectedNode, SMSQLBackupTree treeGroup, List<TreeNode> m_lstDBNodes, string m_nonFedGrpName)
        {
            bool returnValue = false;

            if (string.Compare(((TreeView)treeGroup).SelectedNode.Text, m_nonFedGrpName, true) == 0)
                // non federated group can accept any type of databases.
            {
                return returnValue;
            }


            string parentInstanceHost = null;
            SMSQLHelper.GetSQLServerHostName(firstSelectedNode.Parent.Text, ref parentInstanceHost);

            // The storage flag of the node being added is the value every match is compared
            // against.
            bool onSMB = ((SmSqlDatabase)((Dictionary<object, object>)(firstSelectedNode.Tag as SMNode).m_Data)["DATA"]).bOnSMB;

            bool foundInList = false;

            // Group member text has the form "name [instance]". Example: "Sales [HOST1\INST]"
            // gives leftIndex 6 and rightIndex 17, so instanceFullname is "HOST1\INST" and
            // dbNameOnly is "Sales", with the character before "[" dropped.
            foreach (TreeNode childNode in ((TreeView)treeGroup).SelectedNode.Nodes)
            {
                string dbName = childNode.Text;
                if (dbName != null)
                {
                    int leftIndex = dbName.IndexOf("[");
                    int rightIndex = dbName.IndexOf("]");
                    // A missing bracket, an empty pair "[]" or a "]" before the first "[" throws.
                    if (rightIndex <= leftIndex + 1)
                        throw new Exception("Instnace name not found");

                    string instanceFullname = dbName.Substring(leftIndex + 1, rightIndex - leftIndex - 1);
                    string dbNameOnly = dbName.Substring(0, leftIndex - 1);

                    if (dbNameOnly == null)
                        throw new Exception("Db name not found");

                    string instanceHost = null;
                    SMSQLHelper.GetSQLServerHostName(instanceFullname, ref instanceHost);

                    // A selected node matches when its host and database name agree with the
                    // member, ignoring case and, for names, surrounding spaces. That host must
                    // also be firstSelectedNode's host.
                    foreach (TreeNode tn in m_lstDBNodes)
                    {
                        SmSqlDatabase db = ((Dictionary<object, object>)(tn.Tag as SMNode).m_Data)["DATA"] as SmSqlDatabase;

                        // A selected node whose data is not an SmSqlDatabase throws.
                        if (db == null)
                            throw new Exception("Db name not found");

                        string parentInstanceHostName = null;
                        SMSQLHelper.GetSQLServerHostName(tn.Parent.Text, ref parentInstanceHostName);

                        if (string.Compare(instanceHost, parentInstanceHostName, true) == 0
                            && string.Compare(dbNameOnly.Trim(), db.wszDbName.Trim(), true) == 0
                            && string.Compare(parentInstanceHostName, parentInstanceHost, true) == 0)
                        {
                            returnValue = (db.bOnSMB != onSMB);
                            foundInList = true;
                            break;
                        }
                    }
                    // Only the first member with a match is compared, and the remaining members
                    // are not examined.
                    if (foundInList)
                        // no need to look for more.
                        break;
                }
            }
            return returnValue;

        }
        #endregion

    }

    /// <summary>
    /// Passes agent notifications to a status dialog. Type 150 calls OnTasksStep with the message's
    /// hrResult cast to int, and every other type is passed to OnText along with its type.
    /// </summary>
    public class SMSQLEventHandler
    {

        public SMSQLStatusDlg m_dlgStatus;

        public SMSQLEventHandler(SMSQLStatusDlg dlgStatus)
        {
            m_dlgStatus = dlgStatus;

        }

        /// <summary>
        /// Leaves m_dlgStatus null. It must be set before notifications arrive, or each call fails
        /// inside the try and is dropped.
        /// </summary>
        public SMSQLEventHandler()
        { }


        public void NotifyEventHandler(Int32 dwType, SmNotifyMessage pMsg)
        {
            // Exceptions from the dialog are caught and ignored, so a failed update never reaches
            // the caller that sent the notification.
            try
            {
                if (dwType == 150)
                {
                    m_dlgStatus.OnTasksStep((int)pMsg.hrResult);
                }
                else
                {
                    m_dlgStatus.OnText(pMsg, dwType);
                }
            }
            catch (Exception)
            { }
        }
    }

}
