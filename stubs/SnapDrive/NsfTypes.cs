// Stand-in for the storage service client SDK's data types (SnapDrive.Nsf.Interfaces): the
// messages, parameters, results and enums that SmSDBroker's CSmSDSnapShot sends and reads, written
// from that caller. They travel as data contracts to the storage service stand-in (stubs/StorageService).
namespace SnapDrive.Nsf.Interfaces
{
    using System;
    using System.Runtime.Serialization;

    public static class NsfNamespace
    {
        public const string Value = "urn:snapdrive-standin:nsf";
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDMessage
    {
        [DataMember] public int SDError { get; set; }
        [DataMember] public string Message { get; set; }

        public SDMessage() { }

        public SDMessage(int error, string message)
        {
            SDError = error;
            Message = message;
        }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum ResourceType
    {
        [EnumMember] RESOURCE_LUN_QTREE,
        [EnumMember] RESOURCE_SDCIFS_SHARE,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum CloneLevel
    {
        [EnumMember] SDCloneLevel_ImmediateFlexClone,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum SplitMode
    {
        [EnumMember] SDSplitBlocking,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum FileLevelRestore
    {
        [EnumMember] SDRSFileBased_Allowed,
        [EnumMember] SDRSFileBased_Disallowed,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum VolumeBasedRestore1
    {
        [EnumMember] SDRSVolumeBased_Disallowed,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum SnapMirrorState
    {
        [EnumMember] SDSMRRS_Unknown,
        [EnumMember] SDSMRRS_SnapMirrored,
        [EnumMember] SDSMRRS_Idle,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public enum SnapMirrorStatus
    {
        [EnumMember] SDSMRRS_Unknown,
        [EnumMember] SDSMRRS_Idle,
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDStorageResource
    {
        [DataMember] public string ResourceName { get; set; }
        [DataMember] public ResourceType ResourceType { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotLocator
    {
        [DataMember] public string StorageSystemName { get; set; }
        [DataMember] public string StorageVolumeName { get; set; }
        [DataMember] public string SnapshotName { get; set; }
        [DataMember] public string VersionUuid { get; set; }
        [DataMember] public SDStorageResource AccessPoint { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class StorageVolume
    {
        [DataMember] public string StorageSystemName { get; set; }
        [DataMember] public string StorageVolumeName { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDStorageSnapshot
    {
        [DataMember] public SnapshotLocator Snapshot { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapMirrorRelationship
    {
        [DataMember] public StorageVolume SourceStorageLocation { get; set; }
        [DataMember] public StorageVolume DestinationStorageLocation { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapMirrorRelationshipStatus
    {
        [DataMember] public SnapMirrorRelationship SnapMirrorRelationship { get; set; }
        [DataMember] public SnapMirrorState SnapMirrorState { get; set; }
        [DataMember] public SnapMirrorStatus SnapMirrorStatus { get; set; }
        [DataMember] public string SnapMirrorRelationshipType { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class StorageVolumeSnapMirrorStatus
    {
        [DataMember] public StorageVolume StorageVolume { get; set; }
        [DataMember] public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class RetentionPolicyRule
    {
        [DataMember] public string SnapMirrorPolicy { get; set; }
        [DataMember] public string SnapLabel { get; set; }
        [DataMember] public string NumberOfSnapsToKeep { get; set; }
        [DataMember] public bool? PreserveSnaps { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class RelationshipRetentionPolicyRuleInfo
    {
        [DataMember] public SnapMirrorRelationship SnapMirrorRelationship { get; set; }
        [DataMember] public RetentionPolicyRule[] RetentionPolicyRules { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotCreateParams
    {
        [DataMember] public SDStorageResource[] StorageResources { get; set; }
        [DataMember] public string SnapshotName { get; set; }
        [DataMember] public bool DeleteAllOnOneFailure { get; set; }
        [DataMember] public bool DeleteAllOnOneFailureSpecified { get; set; }
        [DataMember] public bool UpdateSnapmirror { get; set; }
        [DataMember] public bool UpdateSnapmirrorSpecified { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotDeleteParam
    {
        [DataMember] public SnapshotLocator SnapshotLocator { get; set; }
        [DataMember] public bool bSnapShotNoError { get; set; }
        [DataMember] public bool bSnapShotNoErrorSpecified { get; set; }
        [DataMember] public bool DeleteAssociatedSnapshots { get; set; }
        [DataMember] public bool DeleteAssociatedSnapshotsSpecified { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotDeleteResult
    {
        [DataMember] public SnapshotLocator SnapshotLocator { get; set; }
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotRenameParams
    {
        [DataMember] public SnapshotLocator OldSnapshot { get; set; }
        [DataMember] public string NewSnapshotName { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotRenameResult
    {
        [DataMember] public SnapshotLocator Snapshot { get; set; }
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotRestoreParam1
    {
        [DataMember] public SDStorageResource[] StorageResources { get; set; }
        [DataMember] public SnapshotLocator[] Snapshots { get; set; }
        [DataMember] public bool ForceRestore { get; set; }
        [DataMember] public bool ForceRestoreSpecified { get; set; }
        [DataMember] public VolumeBasedRestore1 VolumeBasedRestore { get; set; }
        [DataMember] public FileLevelRestore FileLevelRestore { get; set; }
        [DataMember] public bool FileLevelRestoreSpecified { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class StorageResourceMapping1
    {
        [DataMember] public SDStorageResource OriginalStorageResource { get; set; }
        [DataMember] public SDStorageResource NewStorageResource { get; set; }
        [DataMember] public string ClusterGroupName { get; set; }
        [DataMember] public bool Shared { get; set; }
        [DataMember] public bool SharedSpecified { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SnapshotConnectParams1
    {
        [DataMember] public SnapshotLocator[] SnapshotToConnect { get; set; }
        [DataMember] public string RemoteHostName { get; set; }
        [DataMember] public bool SnapMirrorDestination { get; set; }
        [DataMember] public bool SnapMirrorDestinationSpecified { get; set; }
        [DataMember] public bool AutoName { get; set; }
        [DataMember] public bool AutoNameSpecified { get; set; }
        [DataMember] public CloneLevel CloneLevel { get; set; }
        [DataMember] public bool CloneLevelSpecified { get; set; }
        [DataMember] public bool Shared { get; set; }
        [DataMember] public bool SharedSpecified { get; set; }
        [DataMember] public StorageResourceMapping1[] StorageResourceMappings { get; set; }
        [DataMember] public string PrefixForVolumeCloneName { get; set; }
        [DataMember] public bool IgnoreCloneLicense { get; set; }
        [DataMember] public bool IgnoreCloneLicenseSpecified { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class ConnectedResource1
    {
        [DataMember] public StorageResourceMapping1 StorageResourceMapping { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SplitResult
    {
        [DataMember] public SDStorageResource StorageResource { get; set; }
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public long RequiredSpace { get; set; }
        [DataMember] public long AvailableSpace { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class AutosupportMessage
    {
        [DataMember] public int EventID { get; set; }
        [DataMember] public string EventSource { get; set; }
        [DataMember] public string EventDesc { get; set; }
        [DataMember] public string AppVersion { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public uint LogLevel { get; set; }
        [DataMember] public bool MessageGenerated { get; set; }
    }

    // Host and storage footprint of a disk, as GetSMBStorage and GetLocalStorage read them.
    [DataContract(Namespace = NsfNamespace.Value)]
    [KnownType(typeof(SDCIFSShare))]
    [KnownType(typeof(SDFilesystem))]
    [KnownType(typeof(SDStorageSystemDirectory))]
    public class SDStorageFootprint
    {
        [DataMember] public object HostResource { get; set; }
        [DataMember] public object StorageSystemResource { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDCIFSShare
    {
        [DataMember] public string ResourceName { get; set; }
        [DataMember] public string VServer { get; set; }
        [DataMember] public string Volume { get; set; }
        [DataMember] public string Path { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class StorageSystemId
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Mode { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDVolume
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string ResourceName { get; set; }
        [DataMember] public bool? SnapMirrorSource { get; set; }
        [DataMember] public bool? SnapMirrorDest { get; set; }
        [DataMember] public bool? SnapVaultPrimary { get; set; }
        [DataMember] public bool? SnapVaultSecondary { get; set; }
        [DataMember] public bool? IsFlexClone { get; set; }
        [DataMember] public bool? FlexCloneEnabled { get; set; }
        [DataMember] public int? FlexCloneLevel { get; set; }
        [DataMember] public bool? IsLeaf { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDStorageSystemDirectory
    {
        [DataMember] public string ResourceName { get; set; }
        [DataMember] public StorageSystemId StorageSystemId { get; set; }
        [DataMember] public SDVolume Volume { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDFilesystem
    {
        [DataMember] public string ResourceName { get; set; }
        [DataMember] public bool? GaldaLorDisk { get; set; }
        [DataMember] public int? DiskID { get; set; }
        [DataMember] public string DiskSerialNumber { get; set; }
        [DataMember] public bool? Snapshot { get; set; }
        [DataMember] public bool? BootOrSystemDisk { get; set; }
        [DataMember] public bool? VolumeHasRWSFiles { get; set; }
        [DataMember] public bool? Shared { get; set; }
        [DataMember] public bool? VolumeHasMountPoints { get; set; }
        [DataMember] public bool? HasNTFS { get; set; }
    }
}
