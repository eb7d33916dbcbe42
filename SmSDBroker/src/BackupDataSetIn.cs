/*
 * Holds a dataset, by name and by object, with a backup version and a job ID.
 */
namespace SmSDBroker
{
    public class BackupDataSetIn
    {
        public string strDataSet;
        public CSmSDDataSet pDataSet;
        public int nBackupVersion;
        public int nJobID;
    }
}
