/*
 * Places backup nodes of a restore tree under "Local Backups" or "Archived Backups" container
 * children of a database tree node, creating a container the first time it is needed.
 * AddToBackupContainer routes one backup to either or both containers. For archives it adds one
 * renamed copy per remote (SnapVault secondary) backup, each carrying its own data-set copy with
 * that secondary selected. Containers are found by a case-insensitive name match and are added
 * both to the tree, through the repository, and to the parent SMNode's children. Failures are
 * reported through SMSQLErrorHandler as warning dialogs instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;
using GaldaLor.SnapManager.SMSQLServices;
using SMSQLClientCommon;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Stateless apart from the two container names. Every tree change goes through the
    /// SMSQLRestoreTree that the caller passes in.
    /// </summary>
    public static class SmSqlRepositoryHelper
    {
        /// <summary>
        /// GetBackupContainer matches children against these names case-insensitively. Because they
        /// are writable statics, changing one stops existing containers from being found.
        /// </summary>
        public static string _local_bkups = "Local Backups";
        public static string _archived_bkups = "Archived Backups";
        /// <summary>
        /// Gives the copy new dictionaries and a new child list, so adding entries to the copy
        /// leaves the source's collections alone. The objects they hold, such as "DATA" and the
        /// child SMNodes, are still shared.
        /// </summary>
        public static void CopySMNode(SMNode nodeFrom, out SMNode nodeTo)
        {
            //copy 
            nodeTo = new SMNode();
            nodeTo.m_strNodeName = nodeFrom.m_strNodeName;
            nodeTo.m_Data = new Dictionary<object, object>(nodeFrom.m_Data);
            // "INFO" is copied one level deep. If it is not a Dictionary<string, object>, the cast
            // gives null and the constructor throws.
            if (nodeFrom.m_Data.ContainsKey("INFO"))
                nodeTo.m_Data["INFO"] = new Dictionary<string, object>(nodeFrom.m_Data["INFO"] as Dictionary<string, object>);

            nodeTo.m_strType = nodeFrom.m_strType;
            nodeTo.m_lstList = new Dictionary<string, string>(nodeFrom.m_lstList);
            nodeTo.m_lstChildren = new List<SMNode>(nodeFrom.m_lstChildren);
        }

        /// <summary>
        /// Adds a backup to the local container when bLocal is set, and to the archive container
        /// when bArchive is set. A backup with no data set or no remote backups gets one archive
        /// node named with the strRemoteRetent suffix.
        /// </summary>
        public static void AddToBackupContainer(bool bLocal, bool bArchive, TreeNode node, SMNode nodeBackup, string strRemoteRetent, string strRemoteNodeType, SMSQLRestoreTree treeRepository)
        {
            try
            {
                if (bLocal)
                    AddToLocalBackupContainer(node, nodeBackup, treeRepository);

                if (bArchive)
                {
                    if (nodeBackup.m_Data.ContainsKey("DATA"))
                    {
                        // A direct cast, so a "DATA" entry of another type throws and is reported
                        // by the catch below.
                        SmSqlDataSetBackup setBackup = (SmSqlDataSetBackup)nodeBackup.m_Data["DATA"];
                        int nRemote = setBackup.nRemoteBackup;
                        SmSqlNativeRemoteVolumeInfo[] pRemoteBackups = setBackup.pRemoteBackups;

                        if (nRemote > 0)
                        {
                            for (int i = 0; i < nRemote; i++)
                            {
                                SMNode nodeBackupArch;

                                nodeBackupArch = null;
                                CopySMNode(nodeBackup, out nodeBackupArch);

                                // The i bound always holds inside this loop. When pRemoteBackups
                                // is null, the copy is added with its original name and type.
                                if (pRemoteBackups != null && i < setBackup.nRemoteBackup)
                                {
                                    if (pRemoteBackups[i].wszRetentionLevel != null)
                                    {
                                        int nRealName = -1;
                                        // Cuts off any daily or weekly retention tag before
                                        // appending the secondary's retention level. Example: "B1"
                                        // plus a daily tag, with level "weekly", becomes "B1
                                        // (weekly)".
                                        if ((nRealName = nodeBackupArch.m_strNodeName.IndexOf(SMSQLKeyStrings.TEXT_RETENT_SS_DAILY)) == -1)
                                        {
                                            nRealName = nodeBackupArch.m_strNodeName.IndexOf(SMSQLKeyStrings.TEXT_RETENT_SS_WEEKLY);
                                        }
                                        if (nRealName != -1)
                                        {
                                            nodeBackupArch.m_strNodeName = nodeBackupArch.m_strNodeName.Substring(0, nRealName);
                                        }
                                        
                                        nodeBackupArch.m_strNodeName += ("  (" + pRemoteBackups[i].wszRetentionLevel + ")");
                                    }

                                    // Numbers the copies only when there are several. With two
                                    // secondaries the names end in "-1" and "-2".
                                    if (nRemote > 1)
                                    {
                                        nodeBackupArch.m_strNodeName += "-";
                                        nodeBackupArch.m_strNodeName += (i + 1).ToString();
                                    }

                                    nodeBackupArch.m_strType = strRemoteNodeType;
                                    // Each copy gets its own backup object, which selects this
                                    // secondary copy.
                                    SmSqlDataSetBackup setBackupArch = setBackup.Copy();
                                    setBackupArch.nSelRemoteBackup = i;
                                    nodeBackupArch.m_Data["DATA"] = setBackupArch;

                                    string volumelist = string.Empty;
                                    // Joins "system:volume" pairs with commas, as in
                                    // "s1:v1,s2:v2". pRemoteVolList must hold at least nVolumes
                                    // entries.
                                    for (int j = 0; j < pRemoteBackups[i].nVolumes; ++j)
                                    {
                                        volumelist += pRemoteBackups[i].pRemoteVolList[j].wszStorageSystemName
                                            + ":" + pRemoteBackups[i].pRemoteVolList[j].wszStorageVolumeName;
                                        if (j < pRemoteBackups[i].nVolumes - 1)
                                            volumelist += ",";
                                    }
                                    // Dictionary.Add throws if the source node already has this
                                    // key. The outer catch then stops the remaining copies, and
                                    // copies added earlier stay in the tree.
                                    nodeBackupArch.m_lstList.Add("SnapVault Secondary", volumelist);
                                }
                                AddToArchiveBackupContainer(node, nodeBackupArch, treeRepository);
                            }
                        }
                        else
                        {
                            SMNode nodeBackupArch;
                            nodeBackupArch = null;
                            CopySMNode(nodeBackup, out nodeBackupArch);
                            nodeBackupArch.m_strNodeName += strRemoteRetent;
                            nodeBackupArch.m_strType = strRemoteNodeType;
                            AddToArchiveBackupContainer(node, nodeBackupArch, treeRepository);
                        }
                    }
                    else
                    {
                        SMNode nodeBackupArch;
                        nodeBackupArch = null;
                        CopySMNode(nodeBackup, out nodeBackupArch);
                        nodeBackupArch.m_strNodeName += strRemoteRetent;
                        nodeBackupArch.m_strType = strRemoteNodeType;
                        AddToArchiveBackupContainer(node, nodeBackupArch, treeRepository);
                    }
                }
            }
            catch (Exception excep)
            {
                // The error is shown as a warning and not rethrown, so the caller carries on. The
                // untyped catch below handles throws that are not Exception objects.
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding backup to the backup container", excep, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding backup to the backup container", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Finds or creates the local container under node and adds the backup unless the
        /// repository reports it as already loaded there.
        /// </summary>
        public static void AddToLocalBackupContainer(TreeNode node, SMNode nodeBackup, SMSQLRestoreTree treeRepository)
        {
            try
            {
                // A null repository returns quietly, while null nodes are reported to the user.
                if (null == treeRepository)
                    return;

                if (nodeBackup == null || node == null)
                {
                    SMSQLErrorHandler.ProcessSmSqlException("Error:The backup / database node information is null/empty.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                TreeNode nodeBackupContainer = GetLocalBackupContainer(node, treeRepository);

                if (nodeBackupContainer == null)
                {
                    SMSQLErrorHandler.ProcessSmSqlException("Error:The backup container information is null/empty.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                bool bAvailable = treeRepository.IsBackupAlreadyLoaded(nodeBackupContainer, nodeBackup);
                
                if (!bAvailable)
                    treeRepository.AddSMNode(nodeBackupContainer, nodeBackup);
            }
            catch (Exception excep)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding backup to the local backup container", excep, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding backup to the local backup container", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Does the same as AddToLocalBackupContainer but for the archive container.
        /// </summary>
        public static void AddToArchiveBackupContainer(TreeNode node, SMNode nodeBackup, SMSQLRestoreTree treeRepository)
        {
            try
            {
                if (null == treeRepository)
                    return;

                if (node == null || nodeBackup == null)
                {
                    SMSQLErrorHandler.ProcessSmSqlException("Error:The archive backup /database node information is null/empty.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                TreeNode nodeBackupContainer = GetArchiveBackupContainer(node, treeRepository);

                if (nodeBackupContainer == null)
                {
                    SMSQLErrorHandler.ProcessSmSqlException("Error:The archive backup container information is null/empty.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                bool bAvailable = treeRepository.IsBackupAlreadyLoaded(nodeBackupContainer, nodeBackup);

                if (!bAvailable)
                    treeRepository.AddSMNode(nodeBackupContainer, nodeBackup);
            }
            catch (Exception excep)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding archive backup to the backup container", excep, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An Error occured while adding archive backup to the backup container", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public static TreeNode GetLocalBackupContainer(TreeNode node, SMSQLRestoreTree repository)
        {
            return GetBackupContainer(node, true, repository);
        }

        public static TreeNode GetArchiveBackupContainer(TreeNode node, SMSQLRestoreTree repository)
        {
            return GetBackupContainer(node, false, repository);
        }

        /// <summary>
        /// Returns the child whose SMNode name matches the container key, ignoring case. If none
        /// matches, it creates the container and returns whatever AddSMNode returns. Each child
        /// with a Tag must hold an SMNode, or reading the name throws.
        /// </summary>
        public static TreeNode GetBackupContainer(TreeNode node, bool bLocal, SMSQLRestoreTree repository)
        {

            string key = _local_bkups;
            if (!bLocal)
                key = _archived_bkups;

            SMNode nodeBackups = null;

            if (node == null)
            {
                return null;
            }

            // With no children there is nothing to search, so the container is created right away.
            if (node.Nodes == null || node.Nodes.Count <= 0)
            {
                nodeBackups = CreateContainer(node, key);
                return repository.AddSMNode(node, nodeBackups);
            }

            #region Search for container

            SMNode nodeInfo;
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode != null && childNode.Tag != null)
                {
                    nodeInfo = childNode.Tag as SMNode;

                    if (!string.IsNullOrEmpty(nodeInfo.m_strNodeName) && nodeInfo.m_strNodeName.ToLower() == key.ToLower())
                    {
                        return childNode;
                    }
                }
            }
            #endregion

            nodeBackups = CreateContainer(node, key);
            return repository.AddSMNode(node, nodeBackups);
        }

        /// <summary>
        /// The tree node's Tag must be an SMNode, because the container is recorded in that
        /// SMNode's child list.
        /// </summary>
        static SMNode CreateContainer(TreeNode node, string key)
        {
            SMNode nodeinfo = node.Tag as SMNode;
            return CreateContainer(nodeinfo, key);
        }

        static SMNode CreateContainer(SMNode node, string key)
        {
            // Each container is added to its parent's m_lstChildren, so the SMNode model gains the
            // container as well as the tree.
            SMNode nodeBackups = new SMNode();
            nodeBackups.m_strNodeName = key;
            nodeBackups.m_strType = "bkupcontainer";
            node.m_lstChildren.Add(nodeBackups);
            return nodeBackups;
        }
    }
}
