/*
 * Wraps a SQL database record with an optional server instance, for display as a "server\database"
 * string and for case-insensitive equality. ToString takes the server from the instance given to
 * the second constructor. The == operator compares only the database names and the record's own
 * wszInstance values, never the wrapped instance. Both operators turn any exception into false.
 */
using System;

using GaldaLor.SnapManager.SMSQLServices;
namespace SMSQLUISnapIn
{
    public class SmDatabase
    {
        public SmSqlDatabase _database;
        public SmInstance _instance;

        public SmDatabase(SmSqlDatabase smDatabase)
        {
            _database = smDatabase;
            // With no instance, ToString yields only the database name.
            _instance = null;
        }

        public SmDatabase(SmSqlDatabase smDatabase, SmSqlDatabases smInstance)
        {
            _database = smDatabase;
            _instance = new SmInstance(smInstance);

        }

        public override string ToString()
        {
            // A missing record or empty name gives an empty string even when an instance is set.
            if (_database == null || string.IsNullOrEmpty(_database.wszDbName))
            {
                return string.Empty;
            }

            string wszServerInstance = string.Empty;

            if (_instance != null)
            {
                if (_instance.Instance != null)
                {
                    if (!string.IsNullOrEmpty(_instance.Instance.wszServer))
                    {
                        // With server "SRV1" and database "Sales" the result is "SRV1\Sales". With
                        // an empty server it is just "Sales".
                        wszServerInstance += (_instance.Instance.wszServer + "\\");
                    }
                }
            }

            wszServerInstance += _database.wszDbName;
            return wszServerInstance;
        }

        public static bool operator !=(SmDatabase smDb, SmDatabase smDb1)
        {
            try
            {
                // Negates ==, which already catches its own exceptions.
                return !(smDb == smDb1);
            }
            catch (Exception)
            {
                return false;
            }

        }
        public static bool operator ==(SmDatabase smDb, SmDatabase smDb1)
        {
            try
            {
                // Two null references compare equal; a null and a non-null reference compare unequal.
                if (ReferenceEquals(smDb, smDb1))
                {
                    return true;
                }

                if (ReferenceEquals(smDb, null) || ReferenceEquals(smDb1, null))
                {
                    return false;
                }

                // Two wrappers without a record count as equal.
                if (smDb._database == null && smDb1._database == null)
                {
                    return true;
                }

                if (smDb._database == null || smDb1._database == null)
                {
                    return false;
                }

                // Names are compared after ToLower, so "Sales" equals "SALES". A null wszDbName
                // throws here, and the catch turns that into false.
                if (smDb._database.wszDbName.ToLower() != smDb1._database.wszDbName.ToLower())
                {
                    return false;
                }

                string dbInstance1 = string.Empty; ;
                string dbInstance2 = string.Empty; ;

                // A null or empty instance becomes "", so null and "" match, and "SQLEXPRESS"
                // matches "sqlexpress".
                if (!string.IsNullOrEmpty(smDb._database.wszInstance))
                {
                    dbInstance1 = smDb._database.wszInstance;
                }

                if (!string.IsNullOrEmpty(smDb1._database.wszInstance))
                {
                    dbInstance2 = smDb1._database.wszInstance;
                }

                if (dbInstance1.ToLower() == dbInstance2.ToLower())
                {
                    return true;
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
