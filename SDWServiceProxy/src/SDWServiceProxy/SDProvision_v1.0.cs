namespace SDWServiceProxy {
    using System;
    using System.Xml.Serialization;
    using SDWServiceProxy;
    using SDDRInterfaces;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDProvision_v1.0", Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1.0", ConfigurationName="SDProvision_v10", CallbackContract=typeof(SDProvision_v10Callback))]
    public interface SDProvision_v10 {
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionAddInitiator", ReplyAction="urn:#SDProvisionAddInitiatorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionAddInitiator", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionAddInitiator", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionAddInitiator", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionAddInitiatorResponse SDProvisionAddInitiator(SDProvisionAddInitiatorRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCancelOperation", ReplyAction="urn:#SDProvisionCancelOperationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCancelOperation", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCancelOperation", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCancelOperation", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionCancelOperationResponse SDProvisionCancelOperation(SDProvisionCancelOperationRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCanConnectStorage", ReplyAction="urn:#SDProvisionCanConnectStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanConnectStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanConnectStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanConnectStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionCanConnectStorageResponse SDProvisionCanConnectStorage(SDProvisionCanConnectStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCanCreateStorage", ReplyAction="urn:#SDProvisionCanCreateStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisioncanCreateStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisioncanCreateStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisioncanCreateStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionCanCreateStorageResponse SDProvisionCanCreateStorage(SDProvisionCanCreateStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCanExpandStorage", ReplyAction="urn:#SDProvisionCanExpandStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanExpandStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanExpandStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCanExpandStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionCanExpandStorageResponse SDProvisionCanExpandStorage(SDProvisionCanExpandStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionConnectStorage", ReplyAction="urn:#SDProvisionConnectStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionConnectStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionConnectStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionConnectStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionConnectStorageResponse SDProvisionConnectStorage(SDProvisionConnectStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCreateStorage", ReplyAction="urn:#SDProvisionCreateStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCreateStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCreateStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionCreateStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionCreateStorageResponse SDProvisionCreateStorage(SDProvisionCreateStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionDeleteStorage", ReplyAction="urn:#SDProvisionDeleteStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDeleteStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDeleteStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDeleteStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionDeleteStorageResponse SDProvisionDeleteStorage(SDProvisionDeleteStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionDisconnectStorage", ReplyAction="urn:#SDProvisionDisconnectStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDisconnectStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDisconnectStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionDisconnectStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionDisconnectStorageResponse SDProvisionDisconnectStorage(SDProvisionDisconnectStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionExpandStorage", ReplyAction="urn:#SDProvisionExpandStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionExpandStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionExpandStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionExpandStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionExpandStorageResponse SDProvisionExpandStorage(SDProvisionExpandStorageRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionGetOperationResults", ReplyAction="urn:#SDProvisionGetOperationResultsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationResults", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationResults", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationResults", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDProvisionGetOperationResultsResponse SDProvisionGetOperationResults(SDProvisionGetOperationResultsRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionGetOperationStatus", ReplyAction="urn:#SDProvisionGetOperationStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionGetOperationStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionGetOperationStatusResponse SDProvisionGetOperationStatus(SDProvisionGetOperationStatusRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionRemoveInitiator", ReplyAction="urn:#SDProvisionRemoveInitiatorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionremoveInitiator", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionremoveInitiator", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionremoveInitiator", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionRemoveInitiatorResponse SDProvisionRemoveInitiator(SDProvisionRemoveInitiatorRequest request);
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionValidateConnectStorage", ReplyAction="urn:#SDProvisionValidateConnectStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionValidateConnectStorage", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionValidateConnectStorage", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDProvisionValidateConnectStorage", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDProvisionValidateConnectStorageResponse SDProvisionValidateConnectStorage(SDProvisionValidateConnectStorageRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDProvision_v10Callback {
        
        // CODEGEN: 생성 후 변경 때문에 WSDL 모드 roundtrip에 서명 메시지를 표시해야 합니다.
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDProvisionNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDProvisionNotification(SDProvisionNotification request);
    }
}
