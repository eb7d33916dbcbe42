namespace SDWServiceProxy.SDSnapshot_10 {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDSnapshot_v1.0", Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0", ConfigurationName="SDSnapshot_v10")]
    public interface SDSnapshot_v10 {
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCreate
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCreate", ReplyAction="urn:#SDSnapshotCreateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotCreateResponse SDSnapshotCreate(SDWServiceProxy.SDSnapshot_10.SDSnapshotCreateRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotDelete
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDelete", ReplyAction="urn:#SDSnapshotDeleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotDeleteResponse SDSnapshotDelete(SDWServiceProxy.SDSnapshot_10.SDSnapshotDeleteRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCanCreateFlexClone
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCanCreateFlexClone", ReplyAction="urn:#SDSnapshotCanCreateFlexCloneResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotCanCreateFlexCloneResponse SDSnapshotCanCreateFlexClone(SDWServiceProxy.SDSnapshot_10.SDSnapshotCanCreateFlexCloneRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCapabilityInfo
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCapabilityInfo", ReplyAction="urn:#SDSnapshotCapabilityInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotCapabilityInfoResponse SDSnapshotCapabilityInfo(SDWServiceProxy.SDSnapshot_10.SDSnapshotCapabilityInfoRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotConnect
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotConnect", ReplyAction="urn:#SDSnapshotConnectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotConnectResponse SDSnapshotConnect(SDWServiceProxy.SDSnapshot_10.SDSnapshotConnectRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotJobResult
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobResult", ReplyAction="urn:#SDSnapshotJobResultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotJobResultResponse SDSnapshotJobResult(SDWServiceProxy.SDSnapshot_10.SDSnapshotJobResultRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotJobStatus
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobStatus", ReplyAction="urn:#SDSnapshotJobStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotJobStatusResponse SDSnapshotJobStatus(SDWServiceProxy.SDSnapshot_10.SDSnapshotJobStatusRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotRename
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRename", ReplyAction="urn:#SDSnapshotRenameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotRenameResponse SDSnapshotRename(SDWServiceProxy.SDSnapshot_10.SDSnapshotRenameRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotRestore
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRestore", ReplyAction="urn:#SDSnapshotRestoreResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotRestoreResponse SDSnapshotRestore(SDWServiceProxy.SDSnapshot_10.SDSnapshotRestoreRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotDisconnect
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDisconnect", ReplyAction="urn:#SDSnapshotDisconnectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshotDisconnectResponse SDSnapshotDisconnect(SDWServiceProxy.SDSnapshot_10.SDSnapshotDisconnectRequest request);
    }
}

namespace SDWServiceProxy.SDSnapshot_10.SDSnapshot_11 {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", ConfigurationName="SDSnapshot_v1_1")]
    public interface SDSnapshot_v1_1 {
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCreate
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCreate", ReplyAction="urn:#SDSnapshotCreateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCreate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCreateResponse SDSnapshotCreate(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCreateRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotDelete
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDelete", ReplyAction="urn:#SDSnapshotDeleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotDeleteResponse SDSnapshotDelete(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotDeleteRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotsDelete
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotsDelete", ReplyAction="urn:#SDSnapshotsDeleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsDelete", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsDelete", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsDelete", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="deleteResults")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotsDeleteResponse SDSnapshotsDelete(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotsDeleteRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCanCreateFlexClone
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCanCreateFlexClone", ReplyAction="urn:#SDSnapshotCanCreateFlexCloneResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCanCreateFlexClone", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCanCreateFlexCloneResponse SDSnapshotCanCreateFlexClone(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCanCreateFlexCloneRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotCapabilityInfo
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotCapabilityInfo", ReplyAction="urn:#SDSnapshotCapabilityInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotCapabilityInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCapabilityInfoResponse SDSnapshotCapabilityInfo(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotCapabilityInfoRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotConnect
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotConnect", ReplyAction="urn:#SDSnapshotConnectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotConnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotConnectResponse1 SDSnapshotConnect(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotConnectRequest1 request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotJobResult
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobResult", ReplyAction="urn:#SDSnapshotJobResultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobResult", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotJobResultResponse SDSnapshotJobResult(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotJobResultRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotJobStatus
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotJobStatus", ReplyAction="urn:#SDSnapshotJobStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotJobStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotJobStatusResponse SDSnapshotJobStatus(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotJobStatusRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotRename
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRename", ReplyAction="urn:#SDSnapshotRenameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRename", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotRenameResponse SDSnapshotRename(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotRenameRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotsRename
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotsRename", ReplyAction="urn:#SDSnapshotsRenameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsRename", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsRename", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotsRename", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="renameResults")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotsRenameResponse SDSnapshotsRename(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotsRenameRequest request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotRestore
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotRestore", ReplyAction="urn:#SDSnapshotRestoreResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotRestore", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotRestoreResponse1 SDSnapshotRestore(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotRestoreRequest1 request);
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapshotDisconnect
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotDisconnect", ReplyAction="urn:#SDSnapshotDisconnectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapshotDisconnect", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotDisconnectResponse1 SDSnapshotDisconnect(SDWServiceProxy.SDSnapshot_10.SDSnapshot_11.SDSnapshotDisconnectRequest1 request);
    }
}
