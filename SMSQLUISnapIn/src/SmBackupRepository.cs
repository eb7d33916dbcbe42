/*
 * Keeps a two-level tree under repositoryRoot, with instance nodes as its children and database
 * nodes under each instance, and fills it from SmDBInfo pairs. UpdateDBInfo calls
 * IsDatabasePresent, which uses GetInstanceIfPresent, to skip pairs already in the tree. Every
 * name match lowercases both sides, so case is ignored, and null or unnamed nodes are skipped.
 */
using SMUIBaseLib;
using System.Collections.Generic;

namespace SMSQLUISnapIn
{
    public class   SmBackupRepository
    {
        /// <summary>
        /// While null, UpdateDBInfo adds nothing and the lookups return their early results.
        /// </summary>
        public SMNode repositoryRoot = null;
        public List<SmDBInfo> lstDBsInVDiskConfig = new List<SmDBInfo>();
        public List<SmDBInfo> lstDBs = new List<SmDBInfo>();


        /// <summary>
        /// Adds the caller's instance node to the root when no child has its name, then appends the
        /// database under every child with that name. Example: with root child SQL1 holding Sales,
        /// the pair sql1 and SALES returns at the duplicate check, while sql1 and HR appends HR to
        /// SQL1.
        /// </summary>
        public void UpdateDBInfo(SmDBInfo dbInfo)
        {
            if (repositoryRoot == null)
                return;

            if (dbInfo == null)
                return;

            if (dbInfo.instance == null)
                return;

            if (dbInfo.db == null)
                return;

            bool dbExists = IsDatabasePresent(dbInfo.instance, dbInfo.db);
            if (dbExists)
                return;

            bool instanceExists = IsInstancePresent(dbInfo.instance);

            // The caller's own node object is added, so the loop below appends the database to
            // that same node.
            if (!instanceExists)
                repositoryRoot.m_lstChildren.Add(dbInfo.instance);

            foreach (var item in repositoryRoot.m_lstChildren)
            {
                if (item ==null)
                    continue;

                if (string.IsNullOrEmpty(item.m_strNodeName))
                    continue;

                if (item.m_strNodeName.ToLower() != dbInfo.instance.m_strNodeName.ToLower())
                    continue;

                item.m_lstChildren.Add(dbInfo.db);
            }
        }

        /// <summary>
        /// An unnamed instance counts as present, so UpdateDBInfo adds no instance for it.
        /// </summary>
        public bool IsInstancePresent(SMNode instance)
        {
            if (repositoryRoot == null)
                return true;

            if (instance == null)
                return true;

            if (string.IsNullOrEmpty(instance.m_strNodeName))
                return true;

            if (repositoryRoot.m_lstChildren == null)
                return false;

            if (repositoryRoot.m_lstChildren.Count <= 0)
                return false;


            foreach (var item in repositoryRoot.m_lstChildren)
            {
                if (item ==null)
                    continue;

                if (string.IsNullOrEmpty(item.m_strNodeName))
                    continue;

                if (item.m_strNodeName.ToLower() != instance.m_strNodeName.ToLower())
                    continue;

                return true;
            }
            return false;
        }
        /// <summary>
        /// On the early true returns outInstance stays null, so callers must check the inputs
        /// first, as IsDatabasePresent does.
        /// </summary>
        public bool GetInstanceIfPresent(SMNode instance, out SMNode outInstance)
        {
            outInstance = null;

            if (repositoryRoot == null)
                return true;

            if (instance == null)
                return true;

            if (string.IsNullOrEmpty(instance.m_strNodeName))
                return true;

            if (repositoryRoot.m_lstChildren == null)
                return false;

            if (repositoryRoot.m_lstChildren.Count <= 0)
                return false;


            foreach (var item in repositoryRoot.m_lstChildren)
            {
                if (item == null)
                    continue;

                if (string.IsNullOrEmpty(item.m_strNodeName))
                    continue;

                if (item.m_strNodeName.ToLower() != instance.m_strNodeName.ToLower())
                    continue;

                outInstance = item;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the instance by name, then compares the database name with that instance's
        /// children; any null or unnamed input gives false.
        /// </summary>
        public bool IsDatabasePresent(SMNode instance, SMNode db)
        {
            if (repositoryRoot == null)
                return false;

            if (instance == null)
                return false;

            if (string.IsNullOrEmpty(instance.m_strNodeName))
                return false;

            if (db == null)
                return false;

            if (string.IsNullOrEmpty(db.m_strNodeName))
                return false;

            SMNode instanceNode = null;
            // The checks above rule out a true result with a null node, so instanceNode is set
            // before the loop.
            bool isInstancePresent = GetInstanceIfPresent(instance, out instanceNode);
            if (!isInstancePresent)
                return false;


            foreach (SMNode node in instanceNode.m_lstChildren)
            {
                if (node == null)
                    continue;

                if (string.IsNullOrEmpty(node.m_strNodeName))
                    continue;


                if (node.m_strNodeName.ToLower() != db.m_strNodeName.ToLower())
                    continue;

                return true;
            }
            return false;
        }
    }
}
