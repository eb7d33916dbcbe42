/*
 * Locates a snapshot by storage system, volume, snapshot name and version UUID string.
 */
namespace SmSDBroker
{
    public class SmSnapshotLocator
    {
        public string StorageSystemName;
        public string StorageVolumeName;
        public string SnapshotName;
        public string VersionUuid;

    }
}
