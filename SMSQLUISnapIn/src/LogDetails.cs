/*
 * A plain record of public fields. Its constructor marks the index, type, database index and log
 * count as unset with -1, sets the strings to null and starts with bSelected true.
 */
namespace SMSQLUISnapIn
{
  public class LogDetails
  {
    public int nIndex;
    public int nType;
    public string strName;
    public string strTimeStamp;
        public string strSQLServer;
    public string strRestoreDB;
    public string strRestoreServer;
    public bool bSelected;

    public int dbIndex;
    public int logCount;
    public int logStart;

    public LogDetails()
    {
      nIndex = nType = -1;
      dbIndex = logCount = -1;
      strName = null;
      strTimeStamp = null;
      strSQLServer = null;
      strRestoreDB = null;
      strRestoreServer = null;
      bSelected = true;
    }
  }
}
