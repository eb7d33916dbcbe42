// Stand-in for the storage service client SDK's request and response types
// (SnapDrive.Nsf.Interfaces), with the members SmSDBroker's CSmSDSnapShot sets and reads.
namespace SnapDrive.Nsf.Interfaces
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotCreateRequest
    {
        [DataMember] public SnapshotCreateParams SnapshotCreateParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotCreateResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public SnapshotLocator[] SnapshotsCreated { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotsDeleteRequest
    {
        [DataMember] public bool bAbortOnError { get; set; }
        [DataMember] public uint iConcurrencyLevel { get; set; }
        [DataMember] public SnapshotDeleteParam[] inParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotsDeleteResponse
    {
        [DataMember] public SnapshotDeleteResult[] deleteResults { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotDeleteRequest
    {
        [DataMember] public SnapshotDeleteParam SnapshotDeleteParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotDeleteResponse
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotRestoreRequest1
    {
        [DataMember] public SnapshotRestoreParam1[] SnapshotRestoreParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotRestoreResponse1
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotConnectRequest1
    {
        [DataMember] public SnapshotConnectParams1 SnapshotConnectParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotConnectResponse1
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public ConnectedResource1[] ConnectedResources { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotDisconnectRequest1
    {
        [DataMember] public SDStorageResource[] StorageResources { get; set; }
        [DataMember] public bool Shared { get; set; }
        [DataMember] public bool ForceDisconnect { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotDisconnectResponse1
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotSetAttributesRequest
    {
        [DataMember] public SnapshotLocator[] Snapshots { get; set; }
        [DataMember] public string Label { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotSetAttributesResponse
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotsRenameRequest
    {
        [DataMember] public SnapshotRenameParams[] inParams { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotsRenameResponse
    {
        [DataMember] public SnapshotRenameResult[] renameResults { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotRenameRequest
    {
        [DataMember] public SnapshotLocator OldSnapshot { get; set; }
        [DataMember] public string NewSnapshotName { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapshotRenameResponse
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDDiscoverySnapshotListInfoRequest
    {
        [DataMember] public SDStorageResource StorageResource { get; set; }
        [DataMember] public SnapshotLocator Snapshot { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDDiscoverySnapshotListInfoResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public SDStorageSnapshot[] Snapshots { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDDiscoverSnapshotsRequest
    {
        [DataMember] public bool IsGetAllSnapshots { get; set; }
        [DataMember] public bool IsGetSecondarySnapshots { get; set; }
        [DataMember] public SnapshotLocator[] Snapshots { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDDiscoverSnapshotsResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public SDStorageSnapshot[] Snapshots { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapmirrorUpdateRequest
    {
        [DataMember] public SDStorageResource SDStorageResource { get; set; }
        [DataMember] public string SourceSnapshotName { get; set; }
        [DataMember] public string DestinationSnapshotName { get; set; }
        [DataMember] public SnapMirrorRelationship[] SnapMirrorRelationships { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapmirrorUpdateResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public SnapMirrorRelationshipStatus[] SnapMirrorRelationshipStatus { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapmirrorGetStatusRequest
    {
        [DataMember] public StorageVolume[] StorageVolumes { get; set; }

        public SDSnapmirrorGetStatusRequest() { }

        public SDSnapmirrorGetStatusRequest(StorageVolume[] StorageVolumes)
        {
            this.StorageVolumes = StorageVolumes;
        }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDSnapmirrorGetStatusResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public StorageVolumeSnapMirrorStatus[] StorageVolumeSnapMirrorStatus { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDRetentionPolicyRuleGetRequest
    {
        [DataMember] public SnapMirrorRelationship[] SnapMirrorRelationships { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDRetentionPolicyRuleGetResponse
    {
        [DataMember] public SDMessage Message { get; set; }
        [DataMember] public RelationshipRetentionPolicyRuleInfo[] RelationshipRetentionPolicyRuleInfo { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDRetentionPolicyRuleSetRequest
    {
        [DataMember] public RetentionPolicyRule[] RetentionPolicyRules { get; set; }
        [DataMember] public SnapMirrorRelationship[] SnapMirrorRelationships { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDRetentionPolicyRuleSetResponse
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDAdminSendAutosupportRequest
    {
        [DataMember] public SDStorageResource StorageResource { get; set; }
        [DataMember] public string StorageSystemName { get; set; }
        [DataMember] public AutosupportMessage AutosupportMessage { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDAdminSendAutosupportResponse
    {
        [DataMember] public SDMessage Message { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDCloneSplitStartRequest
    {
        [DataMember] public SDStorageResource[] StorageResources { get; set; }
        [DataMember] public SplitMode SplitMode { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDCloneSplitStartResponse
    {
        [DataMember] public SplitResult[] SplitStartResults { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDCloneSplitEstimateRequest
    {
        [DataMember] public bool CloneType { get; set; }
        [DataMember] public string SnapshotName { get; set; }
        [DataMember] public SDStorageResource[] StorageResources { get; set; }
    }

    [DataContract(Namespace = NsfNamespace.Value)]
    public class SDCloneSplitEstimateResponse
    {
        [DataMember] public SplitResult[] SplitEstimateResults { get; set; }
    }
}
