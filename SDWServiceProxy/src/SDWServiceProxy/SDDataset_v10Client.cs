namespace SDWServiceProxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SDDataset_v10Client : System.ServiceModel.ClientBase<SDDataset_v10>, SDDataset_v10 {
        public SDDataset_v10Client() {
        }
        
        public SDDataset_v10Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SDDataset_v10Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDDataset_v10Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDDataset_v10Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        SDDatasetMemberAddResponse SDDataset_v10.SDDatasetMemberAdd(SDDatasetMemberAddRequest request) {
            return base.Channel.SDDatasetMemberAdd(request);
        }
        
        public SDMessage SDDatasetMemberAdd(string DatasetName, SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            SDDatasetMemberAddRequest inValue = new SDDatasetMemberAddRequest();
            inValue.DatasetName = DatasetName;
            inValue.DatasetAccessPoints = DatasetAccessPoints;
            inValue.FileSystemType = FileSystemType;
            inValue.VolumeManagerType = VolumeManagerType;
            SDWServiceProxy.SDDatasetMemberAddResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMemberAdd(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupAddResponse SDDataset_v10.SDDatasetBackupAdd(SDDatasetBackupAddRequest request) {
            return base.Channel.SDDatasetBackupAdd(request);
        }
        
        public SDMessage SDDatasetBackupAdd(string DatasetName, int BackupVersion, SnapshotLocator[] SnapshotList, string NodeNameOrId) {
            SDDatasetBackupAddRequest inValue = new SDDatasetBackupAddRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.SnapshotList = SnapshotList;
            inValue.NodeNameOrId = NodeNameOrId;
            SDWServiceProxy.SDDatasetBackupAddResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupAdd(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupRetentionChangeResponse SDDataset_v10.SDDatasetBackupRetentionChange(SDDatasetBackupRetentionChangeRequest request) {
            return base.Channel.SDDatasetBackupRetentionChange(request);
        }
        
        public SDMessage SDDatasetBackupRetentionChange(string DatasetName, int BackupVersion, int BackupId, string NodeNameOrId, SDWServiceProxy.RetentionType RetentionType) {
            SDDatasetBackupRetentionChangeRequest inValue = new SDDatasetBackupRetentionChangeRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.NodeNameOrId = NodeNameOrId;
            inValue.RetentionType = RetentionType;
            SDWServiceProxy.SDDatasetBackupRetentionChangeResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupRetentionChange(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupSnapshotCreateResponse SDDataset_v10.SDDatasetBackupSnapshotCreate(SDDatasetBackupSnapshotCreateRequest request) {
            return base.Channel.SDDatasetBackupSnapshotCreate(request);
        }
        
        public SDMessage SDDatasetBackupSnapshotCreate(string DatasetName, int BackupVersion, string NodeNameOrId, SnapshotLocator[] SnapshotList, bool StandAlone, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType, bool RequireConsistencyGroup) {
            SDDatasetBackupSnapshotCreateRequest inValue = new SDDatasetBackupSnapshotCreateRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.NodeNameOrId = NodeNameOrId;
            inValue.SnapshotList = SnapshotList;
            inValue.StandAlone = StandAlone;
            inValue.FileSystemType = FileSystemType;
            inValue.VolumeManagerType = VolumeManagerType;
            inValue.RequireConsistencyGroup = RequireConsistencyGroup;
            SDWServiceProxy.SDDatasetBackupSnapshotCreateResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupSnapshotCreate(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupDeleteResponse SDDataset_v10.SDDatasetBackupDelete(SDDatasetBackupDeleteRequest request) {
            return base.Channel.SDDatasetBackupDelete(request);
        }
        
        public SDMessage SDDatasetBackupDelete(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SDDataset_10.WhatToDelete WhatToDelete) {
            SDDatasetBackupDeleteRequest inValue = new SDDatasetBackupDeleteRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.WhatToDelete = WhatToDelete;
            SDWServiceProxy.SDDatasetBackupDeleteResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupDelete(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupEndResponse SDDataset_v10.SDDatasetBackupEnd(SDDatasetBackupEndRequest request) {
            return base.Channel.SDDatasetBackupEnd(request);
        }
        
        public SDMessage SDDatasetBackupEnd(string DatasetName, int BackupVersion) {
            SDDatasetBackupEndRequest inValue = new SDDatasetBackupEndRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            SDWServiceProxy.SDDatasetBackupEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupStartResponse SDDataset_v10.SDDatasetBackupStart(SDDatasetBackupStartRequest request) {
            return base.Channel.SDDatasetBackupStart(request);
        }
        
        public SDMessage SDDatasetBackupStart(string DatasetName, string BackupDescription, SDWServiceProxy.RetentionType RetentionType, bool ForPropagation, out int BackupVersion, out string JobId) {
            SDDatasetBackupStartRequest inValue = new SDDatasetBackupStartRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupDescription = BackupDescription;
            inValue.RetentionType = RetentionType;
            inValue.ForPropagation = ForPropagation;
            SDWServiceProxy.SDDatasetBackupStartResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupStart(inValue);
            BackupVersion = retVal.BackupVersion;
            JobId = retVal.JobId;
            return retVal.Message;
        }
        
        SDDatasetBackupStatusResponse SDDataset_v10.SDDatasetBackupStatus(SDDatasetBackupStatusRequest request) {
            return base.Channel.SDDatasetBackupStatus(request);
        }
        
        public SDMessage SDDatasetBackupStatus(string DatasetName, System.Nullable<int>[] BackupVersionList, out SDWServiceProxy.TransferStatus[] BackupTransferStatus) {
            SDDatasetBackupStatusRequest inValue = new SDDatasetBackupStatusRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersionList = BackupVersionList;
            SDWServiceProxy.SDDatasetBackupStatusResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupStatus(inValue);
            BackupTransferStatus = retVal.BackupTransferStatus;
            return retVal.Message;
        }
        
        SDDatasetConformanceInitiateResponse SDDataset_v10.SDDatasetConformanceInitiate(SDDatasetConformanceInitiateRequest request) {
            return base.Channel.SDDatasetConformanceInitiate(request);
        }
        
        public SDMessage SDDatasetConformanceInitiate(string DatasetName) {
            SDDatasetConformanceInitiateRequest inValue = new SDDatasetConformanceInitiateRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetConformanceInitiateResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetConformanceInitiate(inValue);
            return retVal.Message;
        }
        
        SDDatasetCreateResponse SDDataset_v10.SDDatasetCreate(SDDatasetCreateRequest request) {
            return base.Channel.SDDatasetCreate(request);
        }
        
        public SDMessage SDDatasetCreate(string DatasetName, string DatasetDescription, string ApplicationName, string ApplicationServerName, string ApplicationVersion) {
            SDDatasetCreateRequest inValue = new SDDatasetCreateRequest();
            inValue.DatasetName = DatasetName;
            inValue.DatasetDescription = DatasetDescription;
            inValue.ApplicationName = ApplicationName;
            inValue.ApplicationServerName = ApplicationServerName;
            inValue.ApplicationVersion = ApplicationVersion;
            SDWServiceProxy.SDDatasetCreateResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetCreate(inValue);
            return retVal.Message;
        }
        
        SDDatasetDeleteResponse SDDataset_v10.SDDatasetDelete(SDDatasetDeleteRequest request) {
            return base.Channel.SDDatasetDelete(request);
        }
        
        public SDMessage SDDatasetDelete(string DatasetName) {
            SDDatasetDeleteRequest inValue = new SDDatasetDeleteRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetDeleteResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetDelete(inValue);
            return retVal.Message;
        }
        
        SDDatasetVSSBackupEndResponse SDDataset_v10.SDDatasetVSSBackupEnd(SDDatasetVSSBackupEndRequest request) {
            return base.Channel.SDDatasetVSSBackupEnd(request);
        }
        
        public SDMessage SDDatasetVSSBackupEnd(string DatasetName, int BackupVersion, SDStorageResource[] AccessPointList) {
            SDDatasetVSSBackupEndRequest inValue = new SDDatasetVSSBackupEndRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.AccessPointList = AccessPointList;
            SDWServiceProxy.SDDatasetVSSBackupEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetVSSBackupEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupLocationGetResponse SDDataset_v10.SDDatasetBackupLocationGet(SDDatasetBackupLocationGetRequest request) {
            return base.Channel.SDDatasetBackupLocationGet(request);
        }
        
        public SDMessage SDDatasetBackupLocationGet(string DatasetName, System.Nullable<int> BackupVersion, int BackupId, out SDWServiceProxy.BackupLocationInfo[] BackupLocations) {
            SDDatasetBackupLocationGetRequest inValue = new SDDatasetBackupLocationGetRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            SDWServiceProxy.SDDatasetBackupLocationGetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupLocationGet(inValue);
            BackupLocations = retVal.BackupLocations;
            return retVal.Message;
        }
        
        SDDatasetBackupMetadataGetResponse SDDataset_v10.SDDatasetBackupMetadataGet(SDDatasetBackupMetadataGetRequest request) {
            return base.Channel.SDDatasetBackupMetadataGet(request);
        }
        
        public SDMessage SDDatasetBackupMetadataGet(string DatasetName, int BackupVersion, out SDWServiceProxy.BackupMetadata[] BackupMetadata) {
            SDDatasetBackupMetadataGetRequest inValue = new SDDatasetBackupMetadataGetRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            SDWServiceProxy.SDDatasetBackupMetadataGetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupMetadataGet(inValue);
            BackupMetadata = retVal.BackupMetadata;
            return retVal.Message;
        }
        
        SDDatasetProtectionPolicyGetResponse SDDataset_v10.SDDatasetProtectionPolicyGet(SDDatasetProtectionPolicyGetRequest request) {
            return base.Channel.SDDatasetProtectionPolicyGet(request);
        }
        
        public SDMessage SDDatasetProtectionPolicyGet(string DatasetName, out string PolicyName) {
            SDDatasetProtectionPolicyGetRequest inValue = new SDDatasetProtectionPolicyGetRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetProtectionPolicyGetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetProtectionPolicyGet(inValue);
            PolicyName = retVal.PolicyName;
            return retVal.Message;
        }
        
        SDDatasetGetInfoResponse SDDataset_v10.SDDatasetGetInfo(SDDatasetGetInfoRequest request) {
            return base.Channel.SDDatasetGetInfo(request);
        }
        
        public SDMessage SDDatasetGetInfo(string DatasetName, out SDWServiceProxy.DatasetInfo DatasetInfo) {
            SDDatasetGetInfoRequest inValue = new SDDatasetGetInfoRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetGetInfoResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetGetInfo(inValue);
            DatasetInfo = retVal.DatasetInfo;
            return retVal.Message;
        }
        
        SDDatasetMetadataGetResponse SDDataset_v10.SDDatasetMetadataGet(SDDatasetMetadataGetRequest request) {
            return base.Channel.SDDatasetMetadataGet(request);
        }
        
        public SDMessage SDDatasetMetadataGet(string DatasetName, out SDWServiceProxy.Metadata[] DatasetMetadata) {
            SDDatasetMetadataGetRequest inValue = new SDDatasetMetadataGetRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetMetadataGetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMetadataGet(inValue);
            DatasetMetadata = retVal.DatasetMetadata;
            return retVal.Message;
        }
        
        SDDatasetPolicyIterEndResponse SDDataset_v10.SDDatasetPolicyIterEnd(SDDatasetPolicyIterEndRequest request) {
            return base.Channel.SDDatasetPolicyIterEnd(request);
        }
        
        public SDMessage SDDatasetPolicyIterEnd(string Tag) {
            SDDatasetPolicyIterEndRequest inValue = new SDDatasetPolicyIterEndRequest();
            inValue.Tag = Tag;
            SDWServiceProxy.SDDatasetPolicyIterEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetPolicyIterEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetPolicyIterNextResponse SDDataset_v10.SDDatasetPolicyIterNext(SDDatasetPolicyIterNextRequest request) {
            return base.Channel.SDDatasetPolicyIterNext(request);
        }
        
        public SDMessage SDDatasetPolicyIterNext(string Tag, int Maximum, out SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList) {
            SDDatasetPolicyIterNextRequest inValue = new SDDatasetPolicyIterNextRequest();
            inValue.Tag = Tag;
            inValue.Maximum = Maximum;
            SDWServiceProxy.SDDatasetPolicyIterNextResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetPolicyIterNext(inValue);
            PolicyInfoList = retVal.PolicyInfoList;
            return retVal.Message;
        }
        
        SDDatasetPolicyIterStartResponse SDDataset_v10.SDDatasetPolicyIterStart(SDDatasetPolicyIterStartRequest request) {
            return base.Channel.SDDatasetPolicyIterStart(request);
        }
        
        public SDMessage SDDatasetPolicyIterStart(out int PolicyCount, out string Tag) {
            SDDatasetPolicyIterStartRequest inValue = new SDDatasetPolicyIterStartRequest();
            SDWServiceProxy.SDDatasetPolicyIterStartResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetPolicyIterStart(inValue);
            PolicyCount = retVal.PolicyCount;
            Tag = retVal.Tag;
            return retVal.Message;
        }
        
        SDDatasetSecondaryRetentionInfoGetResponse SDDataset_v10.SDDatasetSecondaryRetentionInfoGet(SDDatasetSecondaryRetentionInfoGetRequest request) {
            return base.Channel.SDDatasetSecondaryRetentionInfoGet(request);
        }
        
        public SDMessage SDDatasetSecondaryRetentionInfoGet(string DatasetName, System.Nullable<SDWServiceProxy.RetentionType> RetentionType, out SDWServiceProxy.RetentionInfo[] RetentionInfo) {
            SDDatasetSecondaryRetentionInfoGetRequest inValue = new SDDatasetSecondaryRetentionInfoGetRequest();
            inValue.DatasetName = DatasetName;
            inValue.RetentionType = RetentionType;
            SDWServiceProxy.SDDatasetSecondaryRetentionInfoGetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetSecondaryRetentionInfoGet(inValue);
            RetentionInfo = retVal.RetentionInfo;
            return retVal.Message;
        }
        
        SDDatasetListBackupEndResponse SDDataset_v10.SDDatasetListBackupEnd(SDDatasetListBackupEndRequest request) {
            return base.Channel.SDDatasetListBackupEnd(request);
        }
        
        public SDMessage SDDatasetListBackupEnd(string Tag) {
            SDDatasetListBackupEndRequest inValue = new SDDatasetListBackupEndRequest();
            inValue.Tag = Tag;
            SDWServiceProxy.SDDatasetListBackupEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetListBackupEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetListBackupNextResponse SDDataset_v10.SDDatasetListBackupNext(SDDatasetListBackupNextRequest request) {
            return base.Channel.SDDatasetListBackupNext(request);
        }
        
        public SDMessage SDDatasetListBackupNext(string Tag, int Maximum, out SDWServiceProxy.BackupInfo[] BackupInfo, out int Records) {
            SDDatasetListBackupNextRequest inValue = new SDDatasetListBackupNextRequest();
            inValue.Tag = Tag;
            inValue.Maximum = Maximum;
            SDWServiceProxy.SDDatasetListBackupNextResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetListBackupNext(inValue);
            BackupInfo = retVal.BackupInfo;
            Records = retVal.Records;
            return retVal.Message;
        }
        
        SDDatasetListBackupStartResponse SDDataset_v10.SDDatasetListBackupStart(SDDatasetListBackupStartRequest request) {
            return base.Channel.SDDatasetListBackupStart(request);
        }
        
        public SDMessage SDDatasetListBackupStart(string DatasetName, int BackupId, out int MemberCount, out string Tag) {
            SDDatasetListBackupStartRequest inValue = new SDDatasetListBackupStartRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupId = BackupId;
            SDWServiceProxy.SDDatasetListBackupStartResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetListBackupStart(inValue);
            MemberCount = retVal.MemberCount;
            Tag = retVal.Tag;
            return retVal.Message;
        }
        
        SDDatasetBackupVersionIterEndResponse SDDataset_v10.SDDatasetBackupVersionIterEnd(SDDatasetBackupVersionIterEndRequest request) {
            return base.Channel.SDDatasetBackupVersionIterEnd(request);
        }
        
        public SDMessage SDDatasetBackupVersionIterEnd(string Tag) {
            SDDatasetBackupVersionIterEndRequest inValue = new SDDatasetBackupVersionIterEndRequest();
            inValue.Tag = Tag;
            SDWServiceProxy.SDDatasetBackupVersionIterEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupVersionIterEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupVersionIterNextResponse SDDataset_v10.SDDatasetBackupVersionIterNext(SDDatasetBackupVersionIterNextRequest request) {
            return base.Channel.SDDatasetBackupVersionIterNext(request);
        }
        
        public SDMessage SDDatasetBackupVersionIterNext(string Tag, int Maximum, out SDWServiceProxy.BackupVersionInfo[] BackupVersions, out int Records) {
            SDDatasetBackupVersionIterNextRequest inValue = new SDDatasetBackupVersionIterNextRequest();
            inValue.Tag = Tag;
            inValue.Maximum = Maximum;
            SDWServiceProxy.SDDatasetBackupVersionIterNextResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupVersionIterNext(inValue);
            BackupVersions = retVal.BackupVersions;
            Records = retVal.Records;
            return retVal.Message;
        }
        
        SDDatasetBackupVersionIterStartResponse SDDataset_v10.SDDatasetBackupVersionIterStart(SDDatasetBackupVersionIterStartRequest request) {
            return base.Channel.SDDatasetBackupVersionIterStart(request);
        }
        
        public SDMessage SDDatasetBackupVersionIterStart(string DatasetName, int BackupVersion, int BackupId, out int MemberCount, out string Tag) {
            SDDatasetBackupVersionIterStartRequest inValue = new SDDatasetBackupVersionIterStartRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            SDWServiceProxy.SDDatasetBackupVersionIterStartResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupVersionIterStart(inValue);
            MemberCount = retVal.MemberCount;
            Tag = retVal.Tag;
            return retVal.Message;
        }
        
        SDDatasetMemberIterEndResponse SDDataset_v10.SDDatasetMemberIterEnd(SDDatasetMemberIterEndRequest request) {
            return base.Channel.SDDatasetMemberIterEnd(request);
        }
        
        public SDMessage SDDatasetMemberIterEnd(string Tag) {
            SDDatasetMemberIterEndRequest inValue = new SDDatasetMemberIterEndRequest();
            inValue.Tag = Tag;
            SDWServiceProxy.SDDatasetMemberIterEndResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMemberIterEnd(inValue);
            return retVal.Message;
        }
        
        SDDatasetMemberIterNextResponse SDDataset_v10.SDDatasetMemberIterNext(SDDatasetMemberIterNextRequest request) {
            return base.Channel.SDDatasetMemberIterNext(request);
        }
        
        public SDMessage SDDatasetMemberIterNext(string Tag, int Maximum, out SDWServiceProxy.DatasetMemberInfo[] MemberInfo) {
            SDDatasetMemberIterNextRequest inValue = new SDDatasetMemberIterNextRequest();
            inValue.Tag = Tag;
            inValue.Maximum = Maximum;
            SDWServiceProxy.SDDatasetMemberIterNextResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMemberIterNext(inValue);
            MemberInfo = retVal.MemberInfo;
            return retVal.Message;
        }
        
        SDDatasetMemberIterStartResponse SDDataset_v10.SDDatasetMemberIterStart(SDDatasetMemberIterStartRequest request) {
            return base.Channel.SDDatasetMemberIterStart(request);
        }
        
        public SDMessage SDDatasetMemberIterStart(string DatasetName, out int MemberCount, out string Tag) {
            SDDatasetMemberIterStartRequest inValue = new SDDatasetMemberIterStartRequest();
            inValue.DatasetName = DatasetName;
            SDWServiceProxy.SDDatasetMemberIterStartResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMemberIterStart(inValue);
            MemberCount = retVal.MemberCount;
            Tag = retVal.Tag;
            return retVal.Message;
        }
        
        SDDatasetBackupConnectResponse SDDataset_v10.SDDatasetBackupConnect(SDDatasetBackupConnectRequest request) {
            return base.Channel.SDDatasetBackupConnect(request);
        }
        
        public SDMessage SDDatasetBackupConnect(string DatasetName, int BackupVersion, int BackupId, SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.StorageResourceMapping[] StorageResourceMappings, string PrefixForVolumeCloneName, out SDWServiceProxy.StorageResourceMapping[] ConnectedStorageResources) {
            SDDatasetBackupConnectRequest inValue = new SDDatasetBackupConnectRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.PrimarySnapshots = PrimarySnapshots;
            inValue.StorageResourceMappings = StorageResourceMappings;
            inValue.PrefixForVolumeCloneName = PrefixForVolumeCloneName;
            SDWServiceProxy.SDDatasetBackupConnectResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupConnect(inValue);
            ConnectedStorageResources = retVal.ConnectedStorageResources;
            return retVal.Message;
        }
        
        SDDatasetVSSBackupPrepareResponse SDDataset_v10.SDDatasetVSSBackupPrepare(SDDatasetVSSBackupPrepareRequest request) {
            return base.Channel.SDDatasetVSSBackupPrepare(request);
        }
        
        public SDMessage SDDatasetVSSBackupPrepare(string DatasetName, int BackupVersion, string NodeNameOrId, SDStorageResource[] AccessPointList) {
            SDDatasetVSSBackupPrepareRequest inValue = new SDDatasetVSSBackupPrepareRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.NodeNameOrId = NodeNameOrId;
            inValue.AccessPointList = AccessPointList;
            SDWServiceProxy.SDDatasetVSSBackupPrepareResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetVSSBackupPrepare(inValue);
            return retVal.Message;
        }
        
        SDDatasetProtectResponse SDDataset_v10.SDDatasetProtect(SDDatasetProtectRequest request) {
            return base.Channel.SDDatasetProtect(request);
        }
        
        public SDMessage SDDatasetProtect(string DatasetName, bool Protect) {
            SDDatasetProtectRequest inValue = new SDDatasetProtectRequest();
            inValue.DatasetName = DatasetName;
            inValue.Protect = Protect;
            SDWServiceProxy.SDDatasetProtectResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetProtect(inValue);
            return retVal.Message;
        }
        
        SDDatasetMemberRemoveResponse SDDataset_v10.SDDatasetMemberRemove(SDDatasetMemberRemoveRequest request) {
            return base.Channel.SDDatasetMemberRemove(request);
        }
        
        public SDMessage SDDatasetMemberRemove(string DatasetName, SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            SDDatasetMemberRemoveRequest inValue = new SDDatasetMemberRemoveRequest();
            inValue.DatasetName = DatasetName;
            inValue.DatasetAccessPoints = DatasetAccessPoints;
            inValue.FileSystemType = FileSystemType;
            inValue.VolumeManagerType = VolumeManagerType;
            SDWServiceProxy.SDDatasetMemberRemoveResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMemberRemove(inValue);
            return retVal.Message;
        }
        
        SDDatasetRestoreResponse SDDataset_v10.SDDatasetRestore(SDDatasetRestoreRequest request) {
            return base.Channel.SDDatasetRestore(request);
        }
        
        public SDMessage SDDatasetRestore(string DatasetName, int BackupVersion, int BackupId, SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.AccessPointSpecification[] AccessPoints, out string JobId) {
            SDDatasetRestoreRequest inValue = new SDDatasetRestoreRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.PrimarySnapshots = PrimarySnapshots;
            inValue.AccessPoints = AccessPoints;
            SDWServiceProxy.SDDatasetRestoreResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetRestore(inValue);
            JobId = retVal.JobId;
            return retVal.Message;
        }
        
        SDDatasetRestoreNewPathResponse SDDataset_v10.SDDatasetRestoreNewPath(SDDatasetRestoreNewPathRequest request) {
            return base.Channel.SDDatasetRestoreNewPath(request);
        }
        
        public SDMessage SDDatasetRestoreNewPath(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.RestoreNewPathParam[] RestoreNewPathParams, out string JobId) {
            SDDatasetRestoreNewPathRequest inValue = new SDDatasetRestoreNewPathRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.RestoreNewPathParams = RestoreNewPathParams;
            SDWServiceProxy.SDDatasetRestoreNewPathResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetRestoreNewPath(inValue);
            JobId = retVal.JobId;
            return retVal.Message;
        }
        
        SDDatasetJobResultResponse SDDataset_v10.SDDatasetJobResult(SDDatasetJobResultRequest request) {
            return base.Channel.SDDatasetJobResult(request);
        }
        
        public SDMessage SDDatasetJobResult(string JobId, out SDWServiceProxy.JobResult ResultData) {
            SDDatasetJobResultRequest inValue = new SDDatasetJobResultRequest();
            inValue.JobId = JobId;
            SDWServiceProxy.SDDatasetJobResultResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetJobResult(inValue);
            ResultData = retVal.ResultData;
            return retVal.Message;
        }
        
        SDDatasetJobStatusResponse SDDataset_v10.SDDatasetJobStatus(SDDatasetJobStatusRequest request) {
            return base.Channel.SDDatasetJobStatus(request);
        }
        
        public SDMessage SDDatasetJobStatus(string JobId, out System.Nullable<SDWServiceProxy.JobStatus> Status) {
            SDDatasetJobStatusRequest inValue = new SDDatasetJobStatusRequest();
            inValue.JobId = JobId;
            SDWServiceProxy.SDDatasetJobStatusResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetJobStatus(inValue);
            Status = retVal.Status;
            return retVal.Message;
        }
        
        SDDatasetProtectionPolicySetResponse SDDataset_v10.SDDatasetProtectionPolicySet(SDDatasetProtectionPolicySetRequest request) {
            return base.Channel.SDDatasetProtectionPolicySet(request);
        }
        
        public SDMessage SDDatasetProtectionPolicySet(string DatasetName, string PolicyName) {
            SDDatasetProtectionPolicySetRequest inValue = new SDDatasetProtectionPolicySetRequest();
            inValue.DatasetName = DatasetName;
            inValue.PolicyName = PolicyName;
            SDWServiceProxy.SDDatasetProtectionPolicySetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetProtectionPolicySet(inValue);
            return retVal.Message;
        }
        
        SDDatasetBackupMetadataSetResponse SDDataset_v10.SDDatasetBackupMetadataSet(SDDatasetBackupMetadataSetRequest request) {
            return base.Channel.SDDatasetBackupMetadataSet(request);
        }
        
        public SDMessage SDDatasetBackupMetadataSet(string DatasetName, System.Nullable<int> BackupVersion, System.Nullable<int> BackupId, SDWServiceProxy.Metadata[] BackupMetadata) {
            SDDatasetBackupMetadataSetRequest inValue = new SDDatasetBackupMetadataSetRequest();
            inValue.DatasetName = DatasetName;
            inValue.BackupVersion = BackupVersion;
            inValue.BackupId = BackupId;
            inValue.BackupMetadata = BackupMetadata;
            SDWServiceProxy.SDDatasetBackupMetadataSetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetBackupMetadataSet(inValue);
            return retVal.Message;
        }
        
        SDDatasetMetadataSetResponse SDDataset_v10.SDDatasetMetadataSet(SDDatasetMetadataSetRequest request) {
            return base.Channel.SDDatasetMetadataSet(request);
        }
        
        public SDMessage SDDatasetMetadataSet(string DatasetName, SDWServiceProxy.Metadata[] DatasetMetadata) {
            SDDatasetMetadataSetRequest inValue = new SDDatasetMetadataSetRequest();
            inValue.DatasetName = DatasetName;
            inValue.DatasetMetadata = DatasetMetadata;
            SDWServiceProxy.SDDatasetMetadataSetResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetMetadataSet(inValue);
            return retVal.Message;
        }
        
        SDDatasetTransferNowResponse SDDataset_v10.SDDatasetTransferNow(SDDatasetTransferNowRequest request) {
            return base.Channel.SDDatasetTransferNow(request);
        }
        
        public SDMessage SDDatasetTransferNow(string DatasetName, SDWServiceProxy.RetentionType RetentionType, out string JobId) {
            SDDatasetTransferNowRequest inValue = new SDDatasetTransferNowRequest();
            inValue.DatasetName = DatasetName;
            inValue.RetentionType = RetentionType;
            SDWServiceProxy.SDDatasetTransferNowResponse retVal = ((SDWServiceProxy.SDDataset_v10)(this)).SDDatasetTransferNow(inValue);
            JobId = retVal.JobId;
            return retVal.Message;
        }
    }
}
