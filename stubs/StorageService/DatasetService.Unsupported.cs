// Stand-in for the storage service: the dataset operations SmSDBroker does not call answer that
// the stand-in does not support them.
namespace StorageService
{
    using DS = SDWServiceProxy.SDDataset_10;
    using DS11 = SDWServiceProxy.SDDataset_10.SDDataset_11;
    using DS12 = SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12;

    public partial class StorageOperations
    {
        /// <summary>
        /// Every method here ignores its request and throws a FaultException whose SDMessage
        /// carries SDErrors.NotSupported and names the operation. The real storage service carries
        /// out these dataset operations instead of faulting on all of them.
        /// </summary>
        public DS.SDDatasetBackupRetentionChangeResponse SDDatasetBackupRetentionChange(DS.SDDatasetBackupRetentionChangeRequest request) { throw NotSupported("SDDatasetBackupRetentionChange"); }
        public DS.SDDatasetBackupSnapshotCreateResponse SDDatasetBackupSnapshotCreate(DS.SDDatasetBackupSnapshotCreateRequest request) { throw NotSupported("SDDatasetBackupSnapshotCreate"); }
        public DS.SDDatasetDeleteResponse SDDatasetDelete(DS.SDDatasetDeleteRequest request) { throw NotSupported("SDDatasetDelete"); }
        public DS.SDDatasetMetadataGetResponse SDDatasetMetadataGet(DS.SDDatasetMetadataGetRequest request) { throw NotSupported("SDDatasetMetadataGet"); }
        public DS.SDDatasetSecondaryRetentionInfoGetResponse SDDatasetSecondaryRetentionInfoGet(DS.SDDatasetSecondaryRetentionInfoGetRequest request) { throw NotSupported("SDDatasetSecondaryRetentionInfoGet"); }
        public DS.SDDatasetBackupConnectResponse SDDatasetBackupConnect(DS.SDDatasetBackupConnectRequest request) { throw NotSupported("SDDatasetBackupConnect"); }
        public DS.SDDatasetProtectResponse SDDatasetProtect(DS.SDDatasetProtectRequest request) { throw NotSupported("SDDatasetProtect"); }
        public DS.SDDatasetRestoreNewPathResponse SDDatasetRestoreNewPath(DS.SDDatasetRestoreNewPathRequest request) { throw NotSupported("SDDatasetRestoreNewPath"); }
        public DS.SDDatasetJobResultResponse SDDatasetJobResult(DS.SDDatasetJobResultRequest request) { throw NotSupported("SDDatasetJobResult"); }
        public DS.SDDatasetJobStatusResponse SDDatasetJobStatus(DS.SDDatasetJobStatusRequest request) { throw NotSupported("SDDatasetJobStatus"); }
        public DS.SDDatasetMetadataSetResponse SDDatasetMetadataSet(DS.SDDatasetMetadataSetRequest request) { throw NotSupported("SDDatasetMetadataSet"); }
        public DS11.SDDatasetMemberAddResponse SDDatasetMemberAdd(DS11.SDDatasetMemberAddRequest request) { throw NotSupported("SDDatasetMemberAdd"); }
        public DS11.SDDatasetBackupAddResponse SDDatasetBackupAdd(DS11.SDDatasetBackupAddRequest request) { throw NotSupported("SDDatasetBackupAdd"); }
        public DS11.SDDatasetBackupRetentionChangeResponse SDDatasetBackupRetentionChange(DS11.SDDatasetBackupRetentionChangeRequest request) { throw NotSupported("SDDatasetBackupRetentionChange"); }
        public DS11.SDDatasetBackupSnapshotCreateResponse SDDatasetBackupSnapshotCreate(DS11.SDDatasetBackupSnapshotCreateRequest request) { throw NotSupported("SDDatasetBackupSnapshotCreate"); }
        public DS11.SDDatasetBackupDeleteResponse SDDatasetBackupDelete(DS11.SDDatasetBackupDeleteRequest request) { throw NotSupported("SDDatasetBackupDelete"); }
        public DS11.SDDatasetBackupEndResponse SDDatasetBackupEnd(DS11.SDDatasetBackupEndRequest request) { throw NotSupported("SDDatasetBackupEnd"); }
        public DS11.SDDatasetBackupStartResponse SDDatasetBackupStart(DS11.SDDatasetBackupStartRequest request) { throw NotSupported("SDDatasetBackupStart"); }
        public DS11.SDDatasetBackupStatusResponse SDDatasetBackupStatus(DS11.SDDatasetBackupStatusRequest request) { throw NotSupported("SDDatasetBackupStatus"); }
        public DS11.SDDatasetConformanceInitiateResponse SDDatasetConformanceInitiate(DS11.SDDatasetConformanceInitiateRequest request) { throw NotSupported("SDDatasetConformanceInitiate"); }
        public DS11.SDDatasetCreateResponse SDDatasetCreate(DS11.SDDatasetCreateRequest request) { throw NotSupported("SDDatasetCreate"); }
        public DS11.SDDatasetDeleteResponse SDDatasetDelete(DS11.SDDatasetDeleteRequest request) { throw NotSupported("SDDatasetDelete"); }
        public DS11.SDDatasetVSSBackupEndResponse SDDatasetVSSBackupEnd(DS11.SDDatasetVSSBackupEndRequest request) { throw NotSupported("SDDatasetVSSBackupEnd"); }
        public DS11.SDDatasetBackupLocationGetResponse1 SDDatasetBackupLocationGet(DS11.SDDatasetBackupLocationGetRequest1 request) { throw NotSupported("SDDatasetBackupLocationGet"); }
        public DS11.SDDatasetBackupMetadataGetResponse SDDatasetBackupMetadataGet(DS11.SDDatasetBackupMetadataGetRequest request) { throw NotSupported("SDDatasetBackupMetadataGet"); }
        public DS11.SDDatasetProtectionPolicyGetResponse SDDatasetProtectionPolicyGet(DS11.SDDatasetProtectionPolicyGetRequest request) { throw NotSupported("SDDatasetProtectionPolicyGet"); }
        public DS11.SDDatasetGetInfoResponse1 SDDatasetGetInfo(DS11.SDDatasetGetInfoRequest1 request) { throw NotSupported("SDDatasetGetInfo"); }
        public DS11.SDDatasetMetadataGetResponse SDDatasetMetadataGet(DS11.SDDatasetMetadataGetRequest request) { throw NotSupported("SDDatasetMetadataGet"); }
        public DS11.SDDatasetPolicyIterEndResponse SDDatasetPolicyIterEnd(DS11.SDDatasetPolicyIterEndRequest request) { throw NotSupported("SDDatasetPolicyIterEnd"); }
        public DS11.SDDatasetPolicyIterNextResponse1 SDDatasetPolicyIterNext(DS11.SDDatasetPolicyIterNextRequest1 request) { throw NotSupported("SDDatasetPolicyIterNext"); }
        public DS11.SDDatasetPolicyIterStartResponse SDDatasetPolicyIterStart(DS11.SDDatasetPolicyIterStartRequest request) { throw NotSupported("SDDatasetPolicyIterStart"); }
        public DS11.SDDatasetSecondaryRetentionInfoGetResponse SDDatasetSecondaryRetentionInfoGet(DS11.SDDatasetSecondaryRetentionInfoGetRequest request) { throw NotSupported("SDDatasetSecondaryRetentionInfoGet"); }
        public DS11.SDDatasetListBackupEndResponse SDDatasetListBackupEnd(DS11.SDDatasetListBackupEndRequest request) { throw NotSupported("SDDatasetListBackupEnd"); }
        public DS11.SDDatasetListBackupNextResponse SDDatasetListBackupNext(DS11.SDDatasetListBackupNextRequest request) { throw NotSupported("SDDatasetListBackupNext"); }
        public DS11.SDDatasetListBackupStartResponse SDDatasetListBackupStart(DS11.SDDatasetListBackupStartRequest request) { throw NotSupported("SDDatasetListBackupStart"); }
        public DS11.SDDatasetBackupVersionIterEndResponse SDDatasetBackupVersionIterEnd(DS11.SDDatasetBackupVersionIterEndRequest request) { throw NotSupported("SDDatasetBackupVersionIterEnd"); }
        public DS11.SDDatasetBackupVersionIterNextResponse1 SDDatasetBackupVersionIterNext(DS11.SDDatasetBackupVersionIterNextRequest1 request) { throw NotSupported("SDDatasetBackupVersionIterNext"); }
        public DS11.SDDatasetBackupVersionIterStartResponse SDDatasetBackupVersionIterStart(DS11.SDDatasetBackupVersionIterStartRequest request) { throw NotSupported("SDDatasetBackupVersionIterStart"); }
        public DS11.SDDatasetMemberIterEndResponse SDDatasetMemberIterEnd(DS11.SDDatasetMemberIterEndRequest request) { throw NotSupported("SDDatasetMemberIterEnd"); }
        public DS11.SDDatasetMemberIterNextResponse SDDatasetMemberIterNext(DS11.SDDatasetMemberIterNextRequest request) { throw NotSupported("SDDatasetMemberIterNext"); }
        public DS11.SDDatasetMemberIterStartResponse SDDatasetMemberIterStart(DS11.SDDatasetMemberIterStartRequest request) { throw NotSupported("SDDatasetMemberIterStart"); }
        public DS11.SDDatasetVSSBackupPrepareResponse SDDatasetVSSBackupPrepare(DS11.SDDatasetVSSBackupPrepareRequest request) { throw NotSupported("SDDatasetVSSBackupPrepare"); }
        public DS11.SDDatasetProtectResponse SDDatasetProtect(DS11.SDDatasetProtectRequest request) { throw NotSupported("SDDatasetProtect"); }
        public DS11.SDDatasetMemberRemoveResponse SDDatasetMemberRemove(DS11.SDDatasetMemberRemoveRequest request) { throw NotSupported("SDDatasetMemberRemove"); }
        public DS11.SDDatasetRestoreResponse SDDatasetRestore(DS11.SDDatasetRestoreRequest request) { throw NotSupported("SDDatasetRestore"); }
        public DS11.SDDatasetRestoreNewPathResponse1 SDDatasetRestoreNewPath(DS11.SDDatasetRestoreNewPathRequest1 request) { throw NotSupported("SDDatasetRestoreNewPath"); }
        public DS11.SDDatasetJobResultResponse SDDatasetJobResult(DS11.SDDatasetJobResultRequest request) { throw NotSupported("SDDatasetJobResult"); }
        public DS11.SDDatasetJobStatusResponse SDDatasetJobStatus(DS11.SDDatasetJobStatusRequest request) { throw NotSupported("SDDatasetJobStatus"); }
        public DS11.SDDatasetProtectionPolicySetResponse SDDatasetProtectionPolicySet(DS11.SDDatasetProtectionPolicySetRequest request) { throw NotSupported("SDDatasetProtectionPolicySet"); }
        public DS11.SDDatasetBackupMetadataSetResponse SDDatasetBackupMetadataSet(DS11.SDDatasetBackupMetadataSetRequest request) { throw NotSupported("SDDatasetBackupMetadataSet"); }
        public DS11.SDDatasetMetadataSetResponse SDDatasetMetadataSet(DS11.SDDatasetMetadataSetRequest request) { throw NotSupported("SDDatasetMetadataSet"); }
        public DS11.SDDatasetTransferNowResponse SDDatasetTransferNow(DS11.SDDatasetTransferNowRequest request) { throw NotSupported("SDDatasetTransferNow"); }
    }
}
