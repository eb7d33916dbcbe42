namespace SMSQLUISnapIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using GaldaLor.SnapManager.SMSQLServices;
    using SMSQLClientCommon;

    /// <summary>
    /// Methods to load and edit dataset information
    ///  of a given database 
    /// </summary>
    public class SmSqlDataSetHelper
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SmSqlDataSetHelper()
        {
        }

        #endregion


        public static void LoadDBsWithSnapvaultRelationSetupOnVolume(CheckedListBox listDBs, SmSqlInstances sqlInfo)

        {
            try
            {
                if (listDBs == null  || sqlInfo == null)
                {
                    return;
                }

                // If the list already has items, clear them out.
                if (listDBs.Items.Count > 0)
                {
                    listDBs.Items.Clear();
                }

                // Set the SqlInstances Structure from the return data structure
                listDBs.Tag = sqlInfo;
                // Loop through all instances.
                for (int i = 0; i < sqlInfo.cInstances; i++)
                {
                    SmSqlDatabases databases = sqlInfo.pDbs[i];
                    if (databases != null)
                    {
                        // Loop through all databases within an instance
                        for (int dbindex = 0; dbindex < databases.cDBs; dbindex++)
                        {
                            SmSqlDatabase database = databases.pDb[dbindex];
                            if (database != null)
                            {
                                // Skip bad and system databases
                                if (database.bBad_DBs || database.bSystemDb)
                                        continue;

                                // Encapsulate the SmSqlDatabase in an SmDatabase instance 
                                SmDatabase smDatabase = new SmDatabase(database, databases);
                                // Only databases for which IsSnapvaultEnableOnAllVolumeofDB holds
                                // are listed. The items are added with no check state given.
                                if (SmSqlCommonHelper.IsSnapvaultEnableOnAllVolumeofDB(database))
                                    listDBs.Items.Add(smDatabase);
                            }
                        } // Databases loop 
                    }
                } // Instance Loop
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading Snapvault configuration information",
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }//Load Method ends


        /// <summary>
        /// Loads  the dataset css configuration for the databases
        /// </summary>
        /// <param name="list">List widget</param>
        /// <param name="sqlInfo">SqlInfo databsae detials structure</param>
        public static void Load(CheckedListBox list, SmSqlInstances sqlInfo)
        {
            try
            {
                //if list or sqlInfo is null return
                if (list == null || sqlInfo == null)
                {
                    return;
                }                
                
                // If the list already has items, clear them out.
                if (list.Items.Count > 0)
                {
                    list.Items.Clear();
                }

                // Set the SqlInstances Structure from the return data structure
                list.Tag = sqlInfo;
                // Loop through all instances.
                for (int i = 0; i < sqlInfo.cInstances; i++)
                {
                    SmSqlDatabases databases = sqlInfo.pDbs[i];
                    if (databases != null)
                    {
                        // Loop through all databases within an instance
                        for (int dbindex = 0; dbindex < databases.cDBs; dbindex++)
                        {
                            SmSqlDatabase database = databases.pDb[dbindex];
                            if (database != null)
                            {                                
                                // Skip bad and system databases
                                if (database.bBad_DBs || database.bSystemDb)
                                        continue;

                                // Encapsulate the SmSqlDatabase in an SmDatabase instance 
                                SmDatabase smDatabase = new SmDatabase(database, databases);

                                // Initialize it checked status
                                CheckState state = CheckState.Unchecked;

                                // Check if the initial state
                                if (string.IsNullOrEmpty(database.wszDataSet))
                                {
                                    // This database has not been added to a dataset yet.
                                    state = CheckState.Unchecked;
                                }
                                else if (database.bInvalidForSnapVault || !database.bDataSetEnabled)// setup verification failed
                                {
                                    // This database has been added to a dataset and the css policy is not enabled.
                                    state = CheckState.Unchecked;
                                }
                                else
                                {
                                    // This database has been added to a dataset selected and the policy is enable too.
                                    state = CheckState.Checked;     
                                }

                                // Add it to the list
                                list.Items.Add(smDatabase, state);
                            }
                        } // Databases
                    }
                } // Instance
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading Dataset configuration information",
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while loading Dataset configuration information", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Handle the check event for a database item in the list.
        /// Get the MultidbDiskID of the Item. If the ID -1, it will be 
        /// shared among the multiple databases.
        /// under this case, we need set the rest databases as chcecked.
        /// Otherwise, it will be checked.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="args"></param>
        public static  void HandleCheckEvent(CheckedListBox list, ItemCheckEventArgs args)
        {
            try
            {
                // args null return
                if (args == null)
                {
                    return;
                }

                int nIndex = args.Index;

                // Get the selected item from the event
                object item = (object)list.Items[nIndex];
                if (item == null)
                {
                    return;
                }

                // convert the item to dataobject
                SmDatabase database = (SmDatabase)item;
                if (database == null || database._database == null)
                {
                    return;
                }

                // The database is invalid for SnapVault
                if (database._database.bInvalidForSnapVault)
                {
                    MessageBox.Show("You cannot archive the " +
                                    "backup of this database. The primary storage system was not been configured "
                                    + "properly for SnapVault support.\n\n"
                                    + "Ensure that the LUN resides on a storage qtree and that qtree contains only one LUN resides on a storage volume which has snapvault relationship.",
                                    "SnapManager for SQL Server", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // The item is set back to unchecked, and NewValue is also reset to the current
                    // value, so that this pending ItemCheck event does not re-check the item
                    // afterwards.
                    list.SetItemCheckState(nIndex, CheckState.Unchecked);

                    // List item is unchecked
                    args.NewValue = args.CurrentValue;

                    return;
                }

                // Loop through the list items and select the list items
                // that have the same nMultiDBsDiskID as the item that is 
                // being checked by the user
                for (int i = 0; i < list.Items.Count; i++)
                {
                    SmDatabase tDatabase = (SmDatabase)list.Items[i];
                    if (tDatabase == null || tDatabase._database == null)
                        continue;

                    // If the disk id is -1, thats a multi database on per disk (idea) 
                    // and it is selected.
                    if (tDatabase._database.nMultiDBsDiskID != -1 &&
                        tDatabase._database.nMultiDBsDiskID == database._database.nMultiDBsDiskID)
                    {
                        // Check this database item and enforce the database preference
                        list.SetItemCheckState(i, CheckState.Checked);        
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing selected database for dataset configuration.",
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing selected database for dataset configuration.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        /// <summary>
        /// Handle the unckeck event for a database item in the list.
        /// In case the database is the one in multi database per disk,
        /// all the databases sharing the same disk id will be unchecked.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="args"></param>
        public static void HandleUnCheckEvent(CheckedListBox list, ItemCheckEventArgs args)
        {
            try
            {
                // args null return
                if (args == null)
                {
                    return;
                }

                int nIndex = args.Index;

                // Get the selected item from the event
                object item = (object)list.Items[nIndex];
                if (item == null)
                {
                    return;
                }

                // convert the item to dataobject
                SmDatabase database = (SmDatabase)item;
                if (database == null || database._database == null)
                {
                    return;
                }

                // Loop through the list items and deselect the list items
                // that have the same nMultiDBsDiskID as the item that is 
                // being unchecked by the user
                for (int i = 0; i < list.Items.Count; i++)
                {
                    SmDatabase tDatabase = (SmDatabase)list.Items[i];
                    if (tDatabase == null || tDatabase._database == null)
                        continue;
                    
                    // Check this item
                    if (tDatabase._database.nMultiDBsDiskID != -1 &&
                        tDatabase._database.nMultiDBsDiskID == database._database.nMultiDBsDiskID)
                    {
                        list.SetItemCheckState(i, CheckState.Unchecked);
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing database uncheck event for dataset configuration.",
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while processing database uncheck event for dataset configuration.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }    
        }

        /// <summary>
        /// Check if the given database is selected for data protection in the list.
        /// </summary>
        /// <param name="list">List control</param>
        /// <param name="item">List item to be compared</param>
        /// <returns>True if the database is selected already</returns>
        public static bool IsSelectedforProtection(CheckedListBox list, object item)
        {
            try
            {
                // Parameter checks
                if (list == null || item == null)
                {
                    return false;
                }

                SmDatabase newDatabase = (SmDatabase)item;
                if (newDatabase == null)
                {
                    return false;
                }

                // multiple checked items selcted
                CheckedListBox.CheckedItemCollection checkedItems = list.CheckedItems;
                if ( checkedItems == null || checkedItems.Count <= 0 )
                {
                    return false;
                }

                // Loop through the collection
                for (int i = 0; i < checkedItems.Count; i++)
                {
                    SmDatabase selectedDatabase = (SmDatabase)checkedItems[i];
                    if (selectedDatabase == null)
                    {
                        continue;
                    }

                    // Evaluate if the selected item is the current item
                    if (selectedDatabase == newDatabase)
                    {
                        return true;
                    }
                }
               
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while checking if a database is selected for Data protection.",
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }// IsSelectedforProtection ends

        /// <summary>
        /// Check if the given database is selected for data protection in the list.
        /// </summary>
        /// <param name="list">List widget</param>
        /// <param name="smSqlDatabase">Database structure to be compared against the one selected in the list widget</param>
        /// <returns>True if the databse is available</returns>
        public static bool IsSelectedforProtection(CheckedListBox list, SmSqlDatabase smSqlDatabase)
        {
            try
            {
                // SmSqlDatabase is null return false
                if (smSqlDatabase == null)
                {
                    return false;
                }

                // Convert SmSqlDatabase to SmDatabase
                SmDatabase newDatabase = new SmDatabase(smSqlDatabase);

                // multiple checked items selected
                CheckedListBox.CheckedItemCollection checkedItems = list.CheckedItems;
                if (checkedItems == null || checkedItems.Count <= 0)
                {
                    return false;
                }

                // Loop through the collection
                for (int i = 0; i < checkedItems.Count; i++)
                {
                    SmDatabase selectedDatabase = (SmDatabase)checkedItems[i];
                    if (selectedDatabase == null)
                    {
                        continue;
                    }

                   // Evaluate if the selected item is the current item
                    if (selectedDatabase == newDatabase)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while checking if a database is selected for Data protection.", 
                                    ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                
            }

            return false;
        }// IsSelectedforProtection ends

        /// <summary>
        /// Check if the database is valid to be selected for data protection.
        /// </summary>
        /// <param name="list">List widget</param>
        /// <param name="nIndex">Location of the item in the list</param>
        /// <returns>True if valid for datprotection</returns>
        public static bool IsValidforDataProtection(CheckedListBox list, int nIndex)
        {
            try
            {
                // list parameter null check
                if (list == null || list.Items == null)
                {
                    return false;
                }

                // Check the list for the existence of the item
                if (nIndex >= list.Items.Count)
                {
                    return false;
                }

                // Index exists, get the item
                if (list.Items[nIndex] == null)
                {
                    return false;
                }

                // Item is valid, fecth it
                SmDatabase selectedDatabase = (SmDatabase)list.Items[nIndex];
                if (selectedDatabase == null || selectedDatabase._database == null)
                {
                    return false;
                }

                // Evaluate if it is set for invalid snapvault config
                if (selectedDatabase._database.bInvalidForSnapVault)
                {
                    return false;
                }

                // Event gets here, valid candidate for css configuration in data protection
                return true;
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while checking if a database has valid configuration for Data protection.", ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }//IsValidforDataProtection ends

        /// <summary>
        /// Selects or deselects all the databases in the list.
        /// </summary>
        /// <param name="list">List widget instance</param>
        /// <param name="bCheck">Boolean flag indicating Select/Deselect all action</param>
        public static void HandleCheckAll(CheckedListBox list, bool bCheck)
        {
            // list parameter null check, return
            if (list == null)
            {
                return;
            }

            try
            {
                // if the entire list has to be selected
                int nItemsCount = list.Items.Count;
                for (int i = 0; i < nItemsCount; i++)
                {
                    // If we got an action to select all, ignore the invalid snapvault
                    if (bCheck)
                    {
                        bool bValid = IsValidforDataProtection(list, i);
                        if (bValid)
                        {
                            list.SetItemChecked(i, bCheck);
                        }
                    }
                    else // Check all or None 
                    {
                        list.SetItemChecked(i, bCheck);
                    }
                } 
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while handling selection/deselection of all databases for dataset configuration.",
                                                        ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }// HandleCheckAll ends


        /// <summary>
        /// Get the policy description from one of the selected databases
        /// if its available
        /// </summary>
        /// <param name="sqlInfo">Database configuration structure</param>
        /// <returns>Policy description from a selected database</returns>
        public static string GetPolicy(SmSqlInstances sqlInfo)
        {
            try
            {
                // SmSqlInstances is null, return else further evaluate 
                if (sqlInfo == null)
                {
                    return string.Empty;
                } 

                string strDescription = string.Empty;

                //Loop thorugh every instance  
                for (int i = 0; i < sqlInfo.cInstances; i++)
                {
                    SmSqlDatabases databases = sqlInfo.pDbs[i];
                    if (databases != null )
                    {
                        // Loop through every database 
                        for (int dbindex = 0; dbindex < databases.cDBs; dbindex++)
                        {
                            SmSqlDatabase database = databases.pDb[dbindex];

                            // Fetch the description of the policy from one of the database
                            if (database != null && !string.IsNullOrEmpty(database.wszDataSetPolicy) )
                            {
                                strDescription = database.wszDataSetPolicy;
                                // This continue changes nothing, since it is the last statement in
                                // the loop body; the scan simply goes on.
                                continue;
                            }                           

                        }// Database Loop
                    }
                }// Instance Loop

                return strDescription;

            }
            catch (Exception ecx)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while retrieving the Data protection policy information.",
                                           ecx, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return string.Empty;

        }

        /// <summary>
        /// Get the QTreeID for the given UniqueDiskID
        /// </summary>
        /// <param name="nUniqueDiskID">Unique Disk ID</param>
        /// <param name="pVldList">Disk info structure</param>
        /// <returns>QTRee ID</returns>
        public static int GetQTreeID(int nUniqueDiskID, SmLunList pVldList)
        {
            if (nUniqueDiskID == -1 || pVldList == null)
            {
                return -1;
            }

            // Only entries up to cwVLDs are searched. If nUniqueDiskID is not among them, the
            // result is -1.
            for (int i = 0; i < pVldList.cwVLDs; ++i)
            {
                if (pVldList.rgVLDInfo[i] != null)
                {
                    if (nUniqueDiskID == pVldList.rgVLDInfo[i].nUniqueDiskID)
                    {
                        // SnapVault is not supported for snapshot disks
                        if (pVldList.rgVLDInfo[i].bSnapshot)
                            return -1;

                        // Supported for LUNs on storage system disks
                        if (pVldList.rgVLDInfo[i].bGaldaLorDisk)
                            return pVldList.rgVLDInfo[i].nQTreeID;

                        return -1;
                    }
                }
            }

            return -1;
        }// GetQTreeID ends

        /// <summary>
        /// Set the QTree ID  for the all the storage objects of databases
        /// </summary>
        /// <param name="sqlInfo">SmSqlInstances data structure</param>
        /// <param name="pVldList">volume list structure</param>
        public static void SetQTreeIDsInSqlInfo(SmSqlInstances sqlInfo, SmLunList pVldList)
        {
            try
            {
                // SmSqlInstances is null, return else further evaluate 
                if (sqlInfo == null || pVldList == null)
                {
                    return;
                }

                //Loop thorugh every instance  
                for (int i = 0; i < sqlInfo.cInstances; i++)
                {
                    // A null entry in pDb reaches SetQTreeIdForDatabase, which returns without
                    // doing anything for it.
                    SmSqlDatabases databases = sqlInfo.pDbs[i];
                    if (databases != null)
                    {
                        // Loop through every database 
                        for (int dbindex = 0; dbindex < databases.cDBs; dbindex++)
                        {
                            SmSqlDatabase database = databases.pDb[dbindex];

                            // Set the QTreeID for all the storage objects
                            SetQTreeIdForDatabase(database, pVldList);                            
                        }// Database Loop
                    }
                }// Instance Loop

            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while evaluating the q-tree ids for database storage objects.",
                                            ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }//SetQTreeIDsInSqlInfo ends

        /// <summary>
        /// Set the QTreeID for the given database
        /// </summary>
        /// <param name="database">Database instance</param>        
        /// <param name="pVldList">louImeList instance</param>
        public static void SetQTreeIdForDatabase(SmSqlDatabase database, SmLunList pVldList)
        {
            // Params null, return
            if (database == null || pVldList == null)
            {
                return;
            }

            // Filegroup and underlying files
            if (database.cFGs > 0 && database.pFileGroup != null)
            {
                // Loop thru the files.
                foreach (SmSqlFileGroup fileGroup in database.pFileGroup)
                {
                    if (fileGroup != null && fileGroup.cDbFiles > 0 && fileGroup.pDbFile != null)
                    {
                        foreach (SmSqlDbLogFile dbFile in fileGroup.pDbFile)
                        {
                            if (dbFile != null)
                            {
                                // Get the QTreeID
                                int nQTreeID = GetQTreeID(dbFile.nDisk, pVldList);
                                // Set the is the database file instance
                                dbFile.nQTree = nQTreeID;
                            }
                        }
                    }
                }
            }// files loop, if exist ends

            // Loop through the LogFiles
            if (database.cLogFiles > 0 && database.pLogFile != null)
            {
                // Loop thru the files.
                foreach (SmSqlDbLogFile logFile in database.pLogFile)
                {
                    if (logFile != null)
                    {
                        // Get the QTreeID
                        int nQTreeID = GetQTreeID(logFile.nDisk, pVldList);
                        // Set the is the database file instance
                        logFile.nQTree = nQTreeID;                        
                    }
                }
            }// Loop thru the log files.
        }// SetQTreeIdForDatabase ends

        /// <summary>
        /// This methods evaluates each database,
        /// enabled for data protection, to verify if the database
        /// storage is layed out on unique Volumes and LUNs
        /// for a database and is ineligible for Data protection i.e Css
        /// AND
        /// QtreeID's of LUNs NOT  to be -1
        /// </summary>
        /// <param name="pSvrs">SmSqlInstances data structure</param>
        public static void SetSnapVaultFlagInSqlInfo(SmSqlInstances pSvrs)
        {
            try
            {
                //SmSqlInstances is null, return else further evaluate 
                if (pSvrs == null)
                {
                    return;
                }

                //Loop thorugh every instance             
                for (long i = 0; i < pSvrs.cInstances; i++)
                {
                    // First pass: every database flag is cleared, so that results from an earlier
                    // run cannot linger. The second pass depends on this, because the qtree check
                    // can mark other databases invalid while it runs.
                    if (pSvrs.pDbs != null && pSvrs.pDbs[i] != null)
                    {
                        // Loop through every database 
                        for (ulong lIndex = 0; lIndex < pSvrs.pDbs[i].cDBs; lIndex++)
                        {
                            // Reset the flag
                            pSvrs.pDbs[i].pDb[lIndex].bInvalidForSnapVault = false;                            
                        }// Database Loop
                    }
                }// Instance Loop

                // Evaluate each database if the snapvaultsetup is valid or not
                for (ulong lSvrIndex = 0; lSvrIndex < pSvrs.cInstances; lSvrIndex++)
                {
                    if (pSvrs.pDbs != null && pSvrs.pDbs[lSvrIndex] != null)
                    {
                        //Loop thorugh every database in that instance    
                        for (ulong lIndex = 0; lIndex < pSvrs.pDbs[lSvrIndex].cDBs; lIndex++)
                        {
                            // Bad databases, databases on snapshot LUNs, system databases and
                            // databases holding the per-disk stream marker are always marked
                            // invalid for SnapVault.
                            if (!pSvrs.pDbs[lSvrIndex].pDb[lIndex].bBad_DBs &&
                                !pSvrs.pDbs[lSvrIndex].pDb[lIndex].bSnapshotLUN &&
                                !pSvrs.pDbs[lSvrIndex].pDb[lIndex].bSystemDb &&
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].nMultiDBsDiskID != SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM
                                )
                            {
                                // Get the valid flag for the database.
                                // But if it is already invalid, 
                                // It can be invalid for other conditions
                                if (!pSvrs.pDbs[lSvrIndex].pDb[lIndex].bInvalidForSnapVault &&
                                   IsThisDatabaseQtreesUsedByOtherDatabases(pSvrs.pDbs[lSvrIndex].pDb[lIndex],
                                                                            lSvrIndex, 
                                                                            lIndex, 
                                                                            pSvrs))
                                {
                                    // Invalid, someone else is already using the qtree.
                                    pSvrs.pDbs[lSvrIndex].pDb[lIndex].bInvalidForSnapVault = true;
                                }
                            }
                            else
                            {
                                // Snapvault(Css) is not reqd. on the database
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].bInvalidForSnapVault = true;
                            } 
                            
                        }// Database Loop
                    }
                }// Instance Loop
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while determining if databases have valid storage layout for dataset configuration.",
                                           ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }//SetSanpVaultFlagInSqlInfo ends

        public static void HandleInvalidDatabasesForSnapVault(CheckedListBox list)
        {
            try
            {
                // Evaluate if the list and items non null
                if (list == null || list.Items == null || list.Items.Count <= 0)
                {
                    return;
                }

                // Loop through every item
                int nItemsCount = list.Items.Count;
                for (int i = 0; i < nItemsCount; i++)
                {
                    object item = list.Items[i];
                    if (item == null)
                    {
                        continue;
                    }

                    // Convert it to a dataobject
                    SmDatabase database = (SmDatabase)item;
                    if (database == null || database._database == null)
                    {
                        continue;
                    }

                    // Get the check state
                    CheckState chkCurrentState = list.GetItemCheckState(i);

                    // in case the item is checked and the database is invalid for Snapvault,
                    // uncheck it
                    if (chkCurrentState == CheckState.Checked && database._database.bInvalidForSnapVault)
                    {
                        list.SetItemCheckState(i, CheckState.Unchecked);
                        continue;
                    }                       

                    // Manage the valid database.Check if the item is selected.
                    // If selecetd, enforce the database preference
                    if (chkCurrentState == CheckState.Checked)
                    {
                        // Loop through the list items and select the list items
                        // that have the same nMultiDBsDiskID as the item that is 
                        // being checked by the user
                        for (int j = 0; j < list.Items.Count; j++)
                        {
                            // Dont continue to work on the same item
                            if (j == i)
                            {
                                continue;
                            }

                            CheckState chkNextState = list.GetItemCheckState(j);
                            if (chkNextState != CheckState.Checked)
                            {
                                // Get the next database
                                SmDatabase tDatabase = (SmDatabase)list.Items[j];
                                if (tDatabase == null || tDatabase._database == null)
                                    continue;

                                // If the disk id is -1, thats a multi database on per disk (idea) 
                                // and it is selected.
                                if (tDatabase._database.nMultiDBsDiskID != -1 &&
                                    tDatabase._database.nMultiDBsDiskID == database._database.nMultiDBsDiskID)
                                {
                                    // Check this database item and enforce the database preference
                                    list.SetItemCheckState(j, CheckState.Checked);
                                }
                            }// Inner check state checked check 
                        }// Inner loop
                    }// Outer Valid state check ends
                }// Outer item Loop Ends
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while handling databases with invalid storage layout for data protection policy configuration.",
                                        ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }// HandleInvalidDatabasesForSnapVault ends


        /// <summary>
        /// Verify if the database's svc configuration is valid,
        /// by verifying if the databases's qtrees are used by other databases
        /// on this computer as well.
        /// </summary>
        /// <param name="pDb">Database structure to be evaluated</param>
        /// <param name="lSvrIndex">Index of the instance</param>
        /// <param name="lIndex">Index of the database</param>
        /// <param name="pSvrs">SmSqlInstances structure</param>
        /// <returns>True if the databases qtrees are used by other databases</returns>
        public static bool IsThisDatabaseQtreesUsedByOtherDatabases(
                            SmSqlDatabase pDb, 
                            ulong lSvrIndex, 
                            ulong lIndex, 
                            SmSqlInstances pSvrs)
        {
            bool bUsed = false;

            // Not a valid database, return
            if (pDb == null || pSvrs == null)
            {
                return true;
            } 

            // Verify if all files are on one disk
            if (pDb.bSameDisk_AllFiles)
            {
                // Check the files array
                if (pDb.pFileGroup[0].pDbFile != null)
                {
                    // Q-tree ID not a valid id, invalid
                    if (pDb.pFileGroup[0].pDbFile[0].nQTree == -1)
                    {
                        return true;
                    }

                    if (pDb.pFileGroup[0].pDbFile != null &&
                        IsSingleQTreeUsedByOtherDatabases(
                             pDb.pFileGroup[0].pDbFile[0].nQTree, 
                             pDb.nMultiDBsDiskID, 
                             lSvrIndex, 
                             lIndex, 
                             pSvrs))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Get the file groups
                for (ulong lFG = 0; lFG < pDb.cFGs; lFG++)
                {
                    // Check the files within each group
                    for (ulong lFile = 0; lFile < pDb.pFileGroup[lFG].cDbFiles; lFile++)
                    {
                        if (pDb.pFileGroup[lFG].pDbFile != null)
                        {
                            // Q-tree ID not a valid id, invalid
                            if (pDb.pFileGroup[lFG].pDbFile[lFile].nQTree == -1)
                            {
                                return true;
                            }

                            // Check if the qtree is used by any one else
                            bool bDatabaseInvalid = IsSingleQTreeUsedByOtherDatabases(
                                    pDb.pFileGroup[lFG].pDbFile[lFile].nQTree,
                                    pDb.nMultiDBsDiskID, 
                                    lSvrIndex,
                                    lIndex, 
                                    pSvrs);

                            // If used by someone else, invalid
                            if (bDatabaseInvalid)
                            {
                                return true;
                            }

                        }// Files within File groups evaluation ends
                    }// File Group evaluation ends
                }// Evaluate all file groups are evaluated

                // Evaluate the logfiles
                for (ulong lFile = 0; lFile < pDb.cLogFiles; lFile++)
                {
                    // Q-tree ID not a valid id, invalid
                    if (pDb.pLogFile[lFile].nQTree == -1)
                    {
                        return true;
                    }

                    // Check if the qtrees is used by any one else
                    bool bDatabaseInvalid = IsSingleQTreeUsedByOtherDatabases(
                                                pDb.pLogFile[lFile].nQTree,                                                 
                                                pDb.nMultiDBsDiskID, 
                                                lSvrIndex, 
                                                lIndex,
                                                pSvrs);

                    // If used by someone else, invalid
                    if (bDatabaseInvalid)
                    {
                        return true;
                    }
                }// Evaluate logfile ends
            }

            return bUsed;
        }//IsThisDatabaseQtreesUsedByOtherDatabases ends


        /// <summary>
        /// Checks if this QTreeID is used by some other databases
        /// that is neither in MultiDB configuration nor the database under
        /// evaluation
        /// </summary>
        /// <param name="nQTreeID">QTree ID to be evaluated</param>
        /// <param name="nMultiDBsDiskID">MultiDB Configuration disk id</param>
        /// <param name="lSvrIndex">Database's Instance index from which 
        /// check is being evaluated from</param>
        /// <param name="lIndex">Databases index from which this check is
        /// being evaluated from</param>
        /// <param name="pSvrs">SmSqlInstances structure</param>
        /// <returns>True, if QtreeID's being used</returns>
        public static bool IsSingleQTreeUsedByOtherDatabases(
                                        int nQTreeID,
                                        int nMultiDBsDiskID,
                                        ulong lSvrIndex, 
                                        ulong lIndex, 
                                        SmSqlInstances pSvrs)
        {
            // Check if the params are null, return
            if (pSvrs == null)
            {
                return false;
            }

            bool bUsed = false;

            // Loop through every instance
            for (ulong lInst = 0; lInst < pSvrs.cInstances; lInst ++)
            {
                if (pSvrs.pDbs != null && pSvrs.pDbs[lInst] != null)
                {
                    // Loop through every database 
                    for (ulong lDb = 0; lDb < pSvrs.pDbs[lInst].cDBs; lDb++)
                    {
                        // To avoid checking against itself
                        if (lInst == lSvrIndex && lDb == lIndex)
                        {
                            continue;
                        }

                        // Cannot be a Snapshot LUN
                        if (pSvrs.pDbs[lInst].pDb[lDb].bSnapshotLUN)
                        {
                            continue;
                        }

                        // Evaluate if the available database is a database being 
                        // compared or is a  MultiDBsOnSingleQTree database 
                        // which is to be ignored from the conparison
                        if ((pSvrs.pDbs[lInst].pDb[lDb].bSameDisk_AllFiles ||
                             pSvrs.pDbs[lInst].pDb[lDb].bTwoDisks_AllFiles) &&
                            nMultiDBsDiskID != -1 &&
                            pSvrs.pDbs[lInst].pDb[lDb].nMultiDBsDiskID == nMultiDBsDiskID)
                        {
                            continue;
                        }

                        if (pSvrs.pDbs[lInst].pDb[lDb].bSameDisk_AllFiles)
                        {
                            // First get the availalbe qtree ID
                            if (pSvrs.pDbs[lInst].pDb[lDb].pFileGroup[0].pDbFile != null &&
                                 pSvrs.pDbs[lInst].pDb[lDb].pFileGroup[0].pDbFile[0].nQTree == nQTreeID)
                            {
                                // QTree ID is used by one of the instances
                                pSvrs.pDbs[lInst].pDb[lDb].bInvalidForSnapVault = true;

                                // Flag as used
                                bUsed = true;
                                // After a match the scan goes on, so every database sharing this
                                // qtree gets marked, not only the first one found.
                                continue;
                            }

                            continue; ;
                        }
                        else
                        {
                            // Check each of the files for a match
                            // Get the file Groups
                            for (ulong lFG = 0; lFG < pSvrs.pDbs[lInst].pDb[lDb].cFGs; lFG++)
                            {
                                // Check the files within each group
                                for (ulong lFile = 0; lFile < pSvrs.pDbs[lInst].pDb[lDb].pFileGroup[lFG].cDbFiles; lFile++)
                                {
                                    // Validate all the qtree IDs
                                    if (pSvrs.pDbs[lInst].pDb[lDb].pFileGroup[lFG].pDbFile != null &&
                                        pSvrs.pDbs[lInst].pDb[lDb].pFileGroup[lFG].pDbFile[lFile].nQTree == nQTreeID)
                                    {
                                        // QTree ID is used by one of the instances
                                        pSvrs.pDbs[lInst].pDb[lDb].bInvalidForSnapVault = true;

                                        // Flag as used
                                        bUsed = true;
                                        // This continue only moves to the next file. The remaining
                                        // files and log files of the same database are still
                                        // compared, which changes nothing more because the flag is
                                        // already set.
                                        continue;
                                    }
                                }// Files within File groups evaluation ends
                            }//all file groups are evaluated

                            // Evaluate the logfiles
                            for (ulong lFile = 0; lFile < pSvrs.pDbs[lInst].pDb[lDb].cLogFiles; lFile++)
                            {
                                // First get the availalbe qtree ID
                                if (pSvrs.pDbs[lInst].pDb[lDb].pLogFile[lFile].nQTree == nQTreeID)
                                {
                                    // QTree ID is used by one of the instances
                                    pSvrs.pDbs[lInst].pDb[lDb].bInvalidForSnapVault = true;

                                    // Flag as used
                                    bUsed = true;
                                    continue;
                                }
                            }//  LogFiles evaluation ends

                            // Continue with next database
                        }
                    }// Database Loop
                }
            }

            return bUsed;

        }// IsSingleQTreeUsedByOtherDatabases ends

        /// <summary>
        /// This method checks if a combo box is loaded
        /// with a given string
        /// </summary>
        /// <param name="combo">Combobox that has to searched</param>
        /// <returns>True if the search is success</returns>
        public bool IsRemoteRetentionTypesLoaded(ComboBox combo)
        {
            try
            {
                // Check if the params are available
                if (combo == null)
                {
                    return false;
                }

                 // Loop through the list, if the entry is not valid
                // don't display the same
                foreach (object item in combo.Items)
                {
                    // Parse the editable combo box item
                    string strItem = item as string;
                    if (!string.IsNullOrEmpty(strItem))
                    {
                        // The match ignores case, so "Unlimited" or "UNLIMITED" also counts as
                        // loaded. Items that are not strings are skipped.
                        if (strItem.ToLower() == "unlimited".ToLower())
                        {
                            return true;
                        }
                    }
                }// Loop ends
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while determining if remote retention types are loaded",
                                          ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while determining if remote retention types are loaded", 
                                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return false;
        }

        /// <summary>
        /// This method checks which table DB's reside in which table, and 
        /// mark the table as a single disk based then assign the disk ID
        /// </summary>
        /// <param name="pSvrs">SmSqlInstances structure</param>
        /// <param name="nID">Table ID to a assign the DB</param>
        public static void SetDatabasesShareSameDiskID(SmSqlInstances pSvrs, ref int nID)
        {
            // nID is left unchanged when pSvrs is null. Otherwise it is reset to 0 and, on return,
            // holds the next unused group id, which is also the number of groups made.
            if (pSvrs == null)
            {
                return;
            }

            // Reset all the databases flag
            for (ulong i = 0; i < pSvrs.cInstances; i++)
            {
                for (ulong j = 0; j < pSvrs.pDbs[i].cDBs; j++)
                {
                   // Every database starts at -1, meaning it shares no disk. This must run before
                   // the main loop, because that loop treats any value other than -1 as already
                   // grouped and skips it. The loop reads pDbs[i] without a null check, unlike the
                   // loops after it.
                   pSvrs.pDbs[i].pDb[j].nMultiDBsDiskID = -1; 
                }
            }//Reset ends

            // Loop through each of the databases
            nID = 0;
            for (ulong lSvrIndex = 0; lSvrIndex < pSvrs.cInstances; lSvrIndex++)
            {
                if (pSvrs.pDbs != null && pSvrs.pDbs[lSvrIndex] != null)
                {
                    //Loop thorugh every database in that instance    
                    for (ulong lIndex = 0; lIndex < pSvrs.pDbs[lSvrIndex].cDBs; lIndex++)
                    {
                        // If the flags are set already, ignore
                        if (pSvrs.pDbs[lSvrIndex].pDb[lIndex].bBad_DBs ||
                            pSvrs.pDbs[lSvrIndex].pDb[lIndex].nMultiDBsDiskID != -1)
                        {
                            continue;
                        }

                        // If the disk is supports mutiple databases on single disk or 
                        // two disks.
                        if (pSvrs.pDbs[lSvrIndex].pDb[lIndex].bSameDisk_AllFiles ||
                            pSvrs.pDbs[lSvrIndex].pDb[lIndex].bTwoDisks_AllFiles)
                        {
                            // Get the number of disks in the file group
                            if (pSvrs.pDbs[lSvrIndex].pDb[lIndex].cFGs == 0 ||
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].pFileGroup == null)
                            {
                                continue;
                            }

                            // Get the number of files in the first database.
                            // Since all the files in the DB are supposed to be 
                            // available in a single filegroup, rest of the groups don't make sense
                            if (pSvrs.pDbs[lSvrIndex].pDb[lIndex].pFileGroup[0].cDbFiles == 0 ||
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].pFileGroup[0].pDbFile == null)
                            {
                                continue;
                            }

                            // All the files reside on a single disk
                            bool bSameDiskAllFiles = pSvrs.pDbs[lSvrIndex].pDb[lIndex].bSameDisk_AllFiles;

                            // Flag indicating if the equality was satisfied ever
                            bool bMatchFound = false;

                            // Single Disk case
                            int nDisk = pSvrs.pDbs[lSvrIndex].pDb[lIndex].pFileGroup[0].pDbFile[0].nDisk;

                            // Two disk case
                            int nDbDisk1 = pSvrs.pDbs[lSvrIndex].pDb[lIndex].nDbDisk1;
                            int nDbDisk2 = pSvrs.pDbs[lSvrIndex].pDb[lIndex].nDbDisk2;

                            // Loop through all other databases 
                            for (ulong lCmpIndex = lIndex + 1; lCmpIndex < pSvrs.pDbs[lSvrIndex].cDBs; lCmpIndex ++)
                            {
                                // Compare the database only if it isn't assigned an ID
                                if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID != -1)
                                {
                                    continue;
                                }

                                // bSameDisk_AllFiles 1 for DBs db1.mdf, db1.ndf, db1.ldf and db2.mdf, db2.ndf, db2.ldf are on one disk
                                if (bSameDiskAllFiles)
                                {
                                    // When the first database keeps all its files on one disk,
                                    // only other single-disk databases are compared. A two-disk
                                    // candidate never joins a single-disk group, and the reverse
                                    // also holds.
                                    if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].bSameDisk_AllFiles &&
                                        !pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].bBad_DBs)
                                    {
                                        // Check if there are volumes on this database
                                        if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].cVolume > 0 &&
                                            pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].pVolume != null)
                                        {
                                            // Match against the volume
                                            if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].pVolume[0].nVolDisk == nDisk)
                                            {
                                                // A database that holds the
                                                // MULTIDB_PERDISK_ID_STREAM marker keeps it. It
                                                // still counts as a match, so the first database is
                                                // grouped even though this one is not renumbered.
                                                if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID !=
                                                    SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                                {
                                                    //Set the nummber of id
                                                    pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                                }
                                                // Set the match flag
                                                bMatchFound = true;
                                            }// Volume check ends
                                        }
                                        else // no volumes
                                        {
                                            // Match against the filegroup[0] and its dbfile[0]
                                            if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].pFileGroup[0].pDbFile != null &&
                                                pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].pFileGroup[0].pDbFile[0].nDisk == nDisk)
                                            {
                                                if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID !=
                                                   SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                                {
                                                    // Set the nummber of id
                                                    pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                                }

                                                // Set the match flag
                                                bMatchFound = true;
                                            }// Match condition ends
                                        }// Volume check ends
                                    }
                                }
                                else if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].bTwoDisks_AllFiles &&
                                         !pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].bBad_DBs)
                                {
                                    // Comparison against 2 disk files on all databases
                                    if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nDbDisk1 == nDbDisk1 &&
                                        pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nDbDisk2 == nDbDisk2)
                                    {
                                        // Two-disk databases match only when both disk ids are
                                        // equal and in the same order. A database with disk1 and
                                        // disk2 swapped is not put in the group.
                                        if (pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID !=
                                            SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                        {

                                            // Set the nummber of id
                                            pSvrs.pDbs[lSvrIndex].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                        }

                                        // Set the match flag
                                        bMatchFound = true;

                                    }// Match evaluation ends
                                }// Conditional check ends
                            }// Loop ends compare vs db[lCmpIndex]

                            // Loop through all other instances 
                            for (ulong lCmpInstance = lSvrIndex + 1; lCmpInstance < pSvrs.cInstances; lCmpInstance ++)
                            {
                                if (pSvrs.pDbs[lCmpInstance] != null)
                                {
                                    // Loopt thought all the databases in the instance
                                    for (ulong lCmpIndex = 0; lCmpIndex < pSvrs.pDbs[lCmpInstance].cDBs; lCmpIndex++)
                                    {
                                        // Compare the database only if it isn't assigned an ID
                                        if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID != -1)
                                        {
                                            continue;
                                        }

                                        // bSameDisk_AllFiles 1 for DBs db1.mdf, db1.ndf, db1.ldf and db2.mdf, db2.ndf, db2.ldf are on one disk
                                        if (bSameDiskAllFiles)
                                        {
                                            if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].bSameDisk_AllFiles &&
                                            !pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].bBad_DBs)
                                            {
                                                // Check if there are volumes on this database
                                                if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].cVolume > 0 &&
                                                    pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].pVolume != null)
                                                {
                                                    // Match against the volume
                                                    if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].pVolume[0].nVolDisk == nDisk)
                                                    {
                                                        if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID !=
                                                            SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                                        {

                                                            //Set the nummber of id
                                                            pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                                        }

                                                        // Set the match flag
                                                        bMatchFound = true;
                                                    }// Volume check ends
                                                }
                                                else // no volumes
                                                {
                                                    // Match against the filegroup[0] and its dbfile[0]
                                                    if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].pFileGroup[0].pDbFile != null &&
                                                        pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].pFileGroup[0].pDbFile[0].nDisk == nDisk)
                                                    {
                                                        if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID !=
                                                            SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                                        {

                                                            // Set the nummber of id
                                                            pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                                        }

                                                        // Set the match flag
                                                        bMatchFound = true;
                                                    }// Match condition ends
                                                }// Volume check ends
                                            }
                                        }
                                        else if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].bTwoDisks_AllFiles &&
                                                 !pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].bBad_DBs)
                                        {
                                            // Comparison against 2 disk files on all databases
                                            if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nDbDisk1 == nDbDisk1 &&
                                                pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nDbDisk2 == nDbDisk2)
                                            {
                                                if (pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID !=
                                                    SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                                                {

                                                    // Set the nummber of id
                                                    pSvrs.pDbs[lCmpInstance].pDb[lCmpIndex].nMultiDBsDiskID = nID;
                                                }

                                                // Set the match flag
                                                bMatchFound = true;
                                            }// Match evaluation ends
                                        }// Conditional check ends
                                    }// Loop ends compare vs instance[lCmpIndex]
                                }
                            }// Instance loop ends

                            // Set the id
                            if (bMatchFound &&
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].nMultiDBsDiskID !=
                                SMSQLKeyStrings.MULTIDB_PERDISK_ID_STREAM)
                            {
                                // Only the first database of a group gets its id here, after the
                                // scan, and nID is bumped so the next group gets a fresh id.
                                // Example: the first group found gets id 0 and the second gets id
                                // 1. A database that matched nothing keeps -1 and uses up no id.
                                pSvrs.pDbs[lSvrIndex].pDb[lIndex].nMultiDBsDiskID = nID++;
                            }
                        }// Database same disk condition ends
                    }//Databases Loop ends
                }
            } // Instance Loop ends
        }// SetDatabasesShareSameDiskID ends

        /// <summary>
        /// This is a stub method that will set ficticio values to the SmSqlInstances structure. 
        /// </summary>
        /// <param name="sqlInfo">SmSqlInstances structure by reference</param>
        public static void TestStub(ref SmSqlInstances sqlInfo)
        {
            try
            {
                // Parameter Null check
                if (sqlInfo == null)
                {
                    return;
                }

                // This fills every non-null database with fixed values, so a dataset could be set
                // up and look enabled without real storage data.
                sqlInfo.bDataSetPossible = true;

                string strDescription = string.Empty;

                //Loop thorugh every instance  
                for (int i = 0; i < sqlInfo.cInstances; i++)
                {
                    SmSqlDatabases databases = sqlInfo.pDbs[i];
                    if (databases != null)
                    {
                        // Loop through every database 
                        for (int dbindex = 0; dbindex < databases.cDBs; dbindex++)
                        {
                            SmSqlDatabase database = databases.pDb[dbindex];

                            if (database != null)
                            {
                                // Fictitious values
                                database.wszDataSet = "dataset-test";

                                database.wszDataSetPolicy = "backup";

                                database.bInvalidForSnapVault = false;

                                database.bDataSetEnabled = true;
                            }
                        }// Database Loop
                    }
                }// Instance Loop

            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while testing.",
                                           ex, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }// TestStub ends

        /// <summary>
        /// This is a stub method that will set ficticio values to the SmeDataSetPolicyList structure. 
        /// </summary>
        /// <param name="lst">SmeDataSetPolicyList structure by reference</param>
        public static void TestStub(ref SmeDataSetPolicyList lst)
        {
            // The ref argument is replaced by a new list holding four fixed policies. Anything the
            // caller passed in is dropped.
            lst = new SmeDataSetPolicyList();
            // nPolicyCount must match the length of rgPolicy, which is 4 here.
            lst.nPolicyCount = 4;
            lst.rgPolicy = new SmeDataSetPolicy[4];
            lst.rgPolicy[0] = new SmeDataSetPolicy();
            lst.rgPolicy[0].strPolicyName = "backup";
            lst.rgPolicy[0].strPolicyDescription = "backup-desc";

             lst.rgPolicy[1] = new SmeDataSetPolicy();
            lst.rgPolicy[1].strPolicyName = "backup1";
            lst.rgPolicy[1].strPolicyDescription = "backup-desc1";

             lst.rgPolicy[2] = new SmeDataSetPolicy();
            lst.rgPolicy[2].strPolicyName = "backup2";
            lst.rgPolicy[2].strPolicyDescription = "backup-desc2";

             lst.rgPolicy[3] = new SmeDataSetPolicy();
            lst.rgPolicy[3].strPolicyName = "backup3";
            lst.rgPolicy[3].strPolicyDescription = "backup-desc3";
        }// TestStub ends
    }// class SmSqlDataSetHelper ends
}// Namespace ends
