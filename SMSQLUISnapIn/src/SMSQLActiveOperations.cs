/*
 * Tracks, per server name, whether an operation is active, in one static dictionary shared across
 * the process and keyed by the lowercased name so that lookups ignore case. IsActive reads the
 * flag and registers an unknown server as inactive. SetActive and SetInActive insert or update the
 * flag. Names rejected by SMSTR.Valid are ignored and read as inactive.
 */
using System;
using System.Collections.Generic;

namespace SMSQLUISnapIn
{
    class SMSQLActiveOperations
    {
        /// <summary>
        /// Keys are always stored lowercased, so "SQL01" and "sql01" share one entry.
        /// </summary>
        public static Dictionary<string, bool> m_mapOp = new Dictionary<string,bool>();
        public static bool IsActive(string strSvr)
        {
            try
            {
                if (!SMSTR.Valid(strSvr))
                {
                    return false;
                }

                bool bValue = false;
                // A hit returns the stored flag; a miss falls through and records the server as
                // inactive, so later setters take the update path.
                if (m_mapOp.TryGetValue(strSvr.ToLower(), out bValue))
                {
                    return bValue;
                }

                m_mapOp.Add(strSvr.ToLower(), false);
                return false;
            }
            catch (Exception)
            {
                // Any exception during the lookup or insert is reported as inactive rather than
                // propagated.
                return false;
            }
        }

        public static void SetActive(string strSvr)
        {
            if (!SMSTR.Valid(strSvr))
            {
                return;
            }

            bool bValue = false;
            // Updating through the indexer when the key exists avoids Add throwing on a duplicate
            // key.
            if (m_mapOp.TryGetValue(strSvr.ToLower(), out bValue))
            {
                //Already  in Map.
                m_mapOp[strSvr.ToLower()] = true;
                return;
            }

            m_mapOp.Add(strSvr.ToLower(), true);

        }

        public static void SetInActive(string strSvr)
        {
            if (!SMSTR.Valid(strSvr))
            {
                return;
            }

            bool bValue = false;
            if (m_mapOp.TryGetValue(strSvr.ToLower(), out bValue))
            {
                //Already  in Map.
                m_mapOp[strSvr.ToLower()] = false;
                return;
            }

            m_mapOp.Add(strSvr.ToLower(), false);
        }
    }
}
