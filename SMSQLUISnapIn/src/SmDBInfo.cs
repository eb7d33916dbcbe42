/*
 * Pairs an instance node with a database node, which SmBackupRepository.UpdateDBInfo inserts into
 * its tree.
 */
using SMUIBaseLib;


namespace SMSQLUISnapIn
{
    public class   SmDBInfo
    {
        public SmDBInfo()
        {
        }
        public SmDBInfo(SMNode nodeInst, SMNode nodeDb)
        {
            instance = nodeInst;
            db = nodeDb;
        }

        public SMNode instance;
        public SMNode db;
    }
}
