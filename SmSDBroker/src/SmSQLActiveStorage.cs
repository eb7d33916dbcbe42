/*
 * Records storage details as public fields: the path, server, volume and disk identifiers, the
 * StorageType and FilerType values from SmCommonData, and boolean flags for snapshot, clone,
 * mirror, vault and disk properties. It has no logic, so each field stays null, false or zero
 * until a caller sets it.
 */
using SmCommonData;
namespace SmSDBroker
{
    public class SmSQLActiveStorage
    {
        public string strPath;
        public string strVServerName;
        public string strVolumeName;
        public string wszStoragePath;
        public bool bSnapshot;
        public uint dwWeldeFenLicense;
        public bool bGaldaLorDisk;
        public bool bHasNTFS;
        public bool bBootOrSystemDisk;
        public bool bVolumeHasMountPoints;
        public bool bShared;
        public bool bIsSnapmirrorSource;
        public bool bSnapMirrorDest;
        public bool bDoesVolumeHaveRWSFiles;
        public bool bFlexCloneEnabled;
        public uint lCloneLevel;
        public bool bLeafClone;
        public StorageType eType;
        public bool bSnapVaultPrimary;
        public bool bSnapVaultSecondary;
        public bool bIsFlexClone;
        public int iDiskID;
        public string strDiskSerialNum;
        public FilerType eFilerType;

    }
}
