namespace SDWServiceProxy
{
    using System;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    public enum LogicalVolumeTypeVolumeManagerName {
        
        vxvm,
        
        lvm,
        
        other,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", ConfigurationName="SDAdmin")]
    public interface SDAdmin {
        [System.ServiceModel.FaultContract(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDAdminGetWebServicesInfo", ReplyAction="urn:#SDAdminGetWebServicesInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDAdminGetWebServicesInfo", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SnapDriveVersion")]
        SDWServiceProxy.SDAdminGetWebServicesInfoResponse SDAdminGetWebServicesInfo(SDWServiceProxy.SDAdminGetWebServicesInfoRequest request);
    }
}
