/*
 * Pairs a file name with a snapshot locator, as public fields only.
 */
namespace SmSDBroker
{
    public class LUNFILES
    {
        public SmSnapshotLocator m_SMSnapShotLocator;
        public string m_strFileName;

    }
}
