/*
 * Holds one list row: an item name, an ordered list of sub-item strings, a check flag, an untyped
 * Data payload and a set of integer index fields (m_nServer through m_nLogFile, plus m_nVDiskID).
 * The parameterless constructor sets every index to -1 and creates the sub-item list, while the
 * string constructor sets only Type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    public class ItemData
    {
        public int m_nServer;
        public int m_nDb;
        public int m_nFg;
        public int m_nDbFile;
        public int m_nLg;
        public int m_nLogFile;
        public int m_nVDiskID;
        public Boolean m_bCheck;
        public String m_strItemName;
        public List<String> m_SubItems;
        public Object Data;
        public int Index;
        public String Type = String.Empty;

        public ItemData(String strType)
        {
            Type = strType;
        }

        public ItemData()
        {
            // -1 marks an index as not set. A freshly built row is unchecked and has zero
            // sub-items.
            m_bCheck = false;
            m_nServer = -1;
            m_nDb = -1;
            m_nFg = -1;
            m_nDbFile = -1;
            m_nLg = -1;
            m_nLogFile = -1;
            m_nVDiskID = -1;
            m_SubItems = new List<string>();
        }

        /// <summary>
        /// Copies m_nLg, m_nVDiskID, Data, Index and Type not at all, so the new object's ints stay
        /// 0 and Type stays empty.
        /// </summary>
        public ItemData(ref ItemData lpSrc)
        {
            m_bCheck = lpSrc.m_bCheck;
            m_nDb = lpSrc.m_nDb;
            m_nDbFile = lpSrc.m_nDbFile;
            m_nFg = lpSrc.m_nFg;
            m_nLogFile = lpSrc.m_nLogFile;
            m_nServer = lpSrc.m_nServer;
            m_strItemName = lpSrc.m_strItemName;
            // Assigns the same list reference, so adding a sub-item through either object changes
            // both.
            m_SubItems = lpSrc.m_SubItems;
        }

        /// <summary>
        /// Sets all six indices together and leaves m_nVDiskID as it was.
        /// </summary>
        public void SetSqlIndex(int nSvr, int nDb, int nFg, int nDbFile, int nLg, int nLogFile)
        {
            this.m_nServer = nSvr;
            this.m_nDb = nDb;
            this.m_nFg = nFg;
            this.m_nDbFile = nDbFile;
            this.m_nLg = nLg;
            this.m_nLogFile = nLogFile;
        }

        public void SetItemText(String strItem)
        {
            m_strItemName = strItem;
        }

        public void AddSubItemText(String strSubItem)
        {
            m_SubItems.Add(strSubItem);
        }

        public void SetSubItemText(int iSubItem, String strSubItem, int iImage)
        {
            // iSubItem must be an existing position (0 to ItemCount-1), otherwise the List indexer
            // throws. Nothing is added here.
            m_SubItems[iSubItem] = strSubItem;
        }

        public String ItemText
        {
            get { return m_strItemName; }
        }

        /// <summary>
        /// Counts only the sub-items. The item name is not counted.
        /// </summary>
        public int ItemCount
        {
            get { return m_SubItems.Count; }
        }
    }
}
