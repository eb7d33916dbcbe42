#pragma warning disable 1591

namespace SDWServiceProxy.SDAdmin_10 {
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", ConfigurationName="SDAdmin")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDAdmin {
        
        // CODEGEN: Generating message contract since element name SnapDriveVersion from namespace http://www.galdalor.com/SnapDrive/Common/v_1.0 is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminGetWebServicesInfo", ReplyAction="urn:#SDAdminGetWebServicesInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SnapDriveVersion")]
        SDWServiceProxy.SDAdmin_10.SDAdminGetWebServicesInfoResponse SDAdminGetWebServicesInfo(SDWServiceProxy.SDAdmin_10.SDAdminGetWebServicesInfoRequest request);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDAdmin_v1.0", Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", ConfigurationName="SDAdmin_v10")]
    public interface SDAdmin_v10 {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminAPIProxy", ReplyAction="urn:#SDAdminAPIProxyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminAPIProxy", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminAPIProxyResponse SDAdminAPIProxy(SDWServiceProxy.SDAdmin_10.SDAdminAPIProxyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminLicenseListInfo", ReplyAction="urn:#SDAdminLicenseListInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseListInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminLicenseListInfoResponse SDAdminLicenseListInfo(SDWServiceProxy.SDAdmin_10.SDAdminLicenseListInfoRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminLicenseSet", ReplyAction="urn:#SDAdminLicenseSetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminLicenseSet", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminLicenseSetResponse SDAdminLicenseSet(SDWServiceProxy.SDAdmin_10.SDAdminLicenseSetRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminProductListInfo", ReplyAction="urn:#SDAdminProductListInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductListInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminProductListInfoResponse SDAdminProductListInfo(SDWServiceProxy.SDAdmin_10.SDAdminProductListInfoRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminProductSetConfig", ReplyAction="urn:#SDAdminProductSetConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminProductSetConfig", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminProductSetConfigResponse SDAdminProductSetConfig(SDWServiceProxy.SDAdmin_10.SDAdminProductSetConfigRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminSendAutosupport", ReplyAction="urn:#SDAdminSendAutosupportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSendAutosupport", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminSendAutosupportResponse SDAdminSendAutosupport(SDWServiceProxy.SDAdmin_10.SDAdminSendAutosupportRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminSetStorageSystemCredentials", ReplyAction="urn:#SDAdminSetStorageSystemCredentialsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminSetStorageSystemCredentials", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDAdminSetStorageSystemCredentialsResponse SDAdminSetStorageSystemCredentials(SDWServiceProxy.SDAdmin_10.SDAdminSetStorageSystemCredentialsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDIsServiceLicensedOnStorageSystem", ReplyAction="urn:#SDIsServiceLicensedOnStorageSystemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDIsServiceLicensedOnStorageSystem", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDIsServiceLicensedOnStorageSystem", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDIsServiceLicensedOnStorageSystem", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDAdmin_10.SDIsServiceLicensedOnStorageSystemResponse SDIsServiceLicensedOnStorageSystem(SDWServiceProxy.SDAdmin_10.SDIsServiceLicensedOnStorageSystemRequest request);
    }
}

#pragma warning restore 1591
