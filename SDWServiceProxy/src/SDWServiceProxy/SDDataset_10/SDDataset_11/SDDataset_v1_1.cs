namespace SDWServiceProxy.SDDataset_10.SDDataset_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", ConfigurationName="SDDataset_v1_1")]
    public interface SDDataset_v1_1 {

        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberAdd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberAdd", ReplyAction="urn:#SDDatasetMemberAddResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberAddResponse SDDatasetMemberAdd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberAddRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupAdd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupAdd", ReplyAction="urn:#SDDatasetBackupAddResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupAddResponse SDDatasetBackupAdd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupAddRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupRetentionChange", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupRetentionChange", ReplyAction="urn:#SDDatasetBackupRetentionChangeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupRetentionChangeResponse SDDatasetBackupRetentionChange(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupRetentionChangeRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupSnapshotCreate", ReplyAction="urn:#SDDatasetBackupSnapshotCreateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupSnapshotCreateResponse SDDatasetBackupSnapshotCreate(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupSnapshotCreateRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupDelete", ReplyAction="urn:#SDDatasetBackupDeleteResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupDeleteResponse SDDatasetBackupDelete(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupDeleteRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupEnd", ReplyAction="urn:#SDDatasetBackupEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupEndResponse SDDatasetBackupEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupStart", ReplyAction="urn:#SDDatasetBackupStartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupStartResponse SDDatasetBackupStart(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupStartRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupStatus", ReplyAction="urn:#SDDatasetBackupStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupStatusResponse SDDatasetBackupStatus(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupStatusRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetConformanceInitiate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetConformanceInitiate", ReplyAction="urn:#SDDatasetConformanceInitiateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetConformanceInitiateResponse SDDatasetConformanceInitiate(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetConformanceInitiateRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetCreate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetCreateResponse SDDatasetCreate(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetCreateRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetDelete", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetDeleteResponse SDDatasetDelete(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetDeleteRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetVSSBackupEnd", ReplyAction="urn:#SDDatasetVSSBackupEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetVSSBackupEndResponse SDDatasetVSSBackupEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetVSSBackupEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupLocationGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupLocationGet", ReplyAction="urn:#SDDatasetBackupLocationGetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupLocationGetResponse SDDatasetBackupLocationGet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupLocationGetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupMetadataGet", ReplyAction="urn:#SDDatasetBackupMetadataGetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupMetadataGetResponse SDDatasetBackupMetadataGet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupMetadataGetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicyGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtectionPolicyGet", ReplyAction="urn:#SDDatasetProtectionPolicyGetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectionPolicyGetResponse SDDatasetProtectionPolicyGet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectionPolicyGetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetGetInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetGetInfo", ReplyAction="urn:#SDDatasetGetInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetGetInfoResponse SDDatasetGetInfo(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetGetInfoRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMetadataGet", ReplyAction="urn:#SDDatasetMetadataGetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMetadataGetResponse SDDatasetMetadataGet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMetadataGetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterEnd", ReplyAction="urn:#SDDatasetPolicyIterEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterEndResponse SDDatasetPolicyIterEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterNext", ReplyAction="urn:#SDDatasetPolicyIterNextResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterNextResponse SDDatasetPolicyIterNext(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterNextRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetPolicyIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetPolicyIterStart", ReplyAction="urn:#SDDatasetPolicyIterStartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterStartResponse SDDatasetPolicyIterStart(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetPolicyIterStartRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetSecondaryRetentionInfoGet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetSecondaryRetentionInfoGet", ReplyAction="urn:#SDDatasetSecondaryRetentionInfoGetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetSecondaryRetentionInfoGetResponse SDDatasetSecondaryRetentionInfoGet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetSecondaryRetentionInfoGetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupEnd", ReplyAction="urn:#SDDatasetListBackupEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupEndResponse SDDatasetListBackupEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupNext", ReplyAction="urn:#SDDatasetListBackupNextResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupNextResponse SDDatasetListBackupNext(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupNextRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetListBackupStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetListBackupStart", ReplyAction="urn:#SDDatasetListBackupStartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupStartResponse SDDatasetListBackupStart(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetListBackupStartRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterEnd", ReplyAction="urn:#SDDatasetBackupVersionIterEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterEndResponse SDDatasetBackupVersionIterEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterNext", ReplyAction="urn:#SDDatasetBackupVersionIterNextResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterNextResponse SDDatasetBackupVersionIterNext(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterNextRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupVersionIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupVersionIterStart", ReplyAction="urn:#SDDatasetBackupVersionIterStartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterStartResponse SDDatasetBackupVersionIterStart(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupVersionIterStartRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterEnd", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterEnd", ReplyAction="urn:#SDDatasetMemberIterEndResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterEndResponse SDDatasetMemberIterEnd(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterEndRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterNext", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterNext", ReplyAction="urn:#SDDatasetMemberIterNextResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterNextResponse SDDatasetMemberIterNext(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterNextRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberIterStart", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberIterStart", ReplyAction="urn:#SDDatasetMemberIterStartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterStartResponse SDDatasetMemberIterStart(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberIterStartRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupConnect", ReplyAction="urn:#SDDatasetBackupConnectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupConnectResponse1 SDDatasetBackupConnect(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupConnectRequest1 request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetVSSBackupPrepare", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetVSSBackupPrepare", ReplyAction="urn:#SDDatasetVSSBackupPrepareResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetVSSBackupPrepareResponse SDDatasetVSSBackupPrepare(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetVSSBackupPrepareRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtect", ReplyAction="urn:#SDDatasetProtectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectResponse SDDatasetProtect(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMemberRemove", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMemberRemove", ReplyAction="urn:#SDDatasetMemberRemoveResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberRemoveResponse SDDatasetMemberRemove(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMemberRemoveRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetRestore", ReplyAction="urn:#SDDatasetRestoreResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetRestoreResponse SDDatasetRestore(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetRestoreRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetRestoreNewPath", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetRestoreNewPath", ReplyAction="urn:#SDDatasetRestoreNewPathResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetRestoreNewPathResponse1 SDDatasetRestoreNewPath(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetRestoreNewPathRequest1 request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetJobResult", ReplyAction="urn:#SDDatasetJobResultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetJobResultResponse SDDatasetJobResult(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetJobResultRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetJobStatus", ReplyAction="urn:#SDDatasetJobStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetJobStatusResponse SDDatasetJobStatus(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetJobStatusRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetProtectionPolicySet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetProtectionPolicySet", ReplyAction="urn:#SDDatasetProtectionPolicySetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectionPolicySetResponse SDDatasetProtectionPolicySet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetProtectionPolicySetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetBackupMetadataSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetBackupMetadataSet", ReplyAction="urn:#SDDatasetBackupMetadataSetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupMetadataSetResponse SDDatasetBackupMetadataSet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupMetadataSetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetMetadataSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetMetadataSet", ReplyAction="urn:#SDDatasetMetadataSetResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMetadataSetResponse SDDatasetMetadataSet(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetMetadataSetRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDDataset_10.SDDataset_11.SDMessage), Action="urn:#SDDatasetTransferNow", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDDatasetTransferNow", ReplyAction="urn:#SDDatasetTransferNowResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetTransferNowResponse SDDatasetTransferNow(SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetTransferNowRequest request);
    }
}
