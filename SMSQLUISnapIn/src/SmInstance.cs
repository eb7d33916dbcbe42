/*
 * Holds a SQL instance record whose server name SmDatabase.ToString puts in front of a database
 * name. ToString here returns that server name, or an empty string when the record or its server
 * name is missing.
 */
using GaldaLor.SnapManager.SMSQLServices;
namespace SMSQLUISnapIn
{
    public class SmInstance
    {
        public SmSqlDatabases _instance;

        public SmInstance(SmSqlDatabases smInstance)
        {
            _instance = smInstance;
        }

        public override string ToString()
        {
            if (_instance == null || string.IsNullOrEmpty(_instance.wszServer))
            {
                return string.Empty;
            }

            return _instance.wszServer;
        }

        public SmSqlDatabases Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
