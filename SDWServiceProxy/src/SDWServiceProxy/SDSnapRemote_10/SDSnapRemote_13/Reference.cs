namespace SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13 {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1_3", ConfigurationName="SDSnapRemote_v1_3", CallbackContract=typeof(SDSnapRemote_v1_3Callback))]
    public interface SDSnapRemote_v1_3 {
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorBreak
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorBreak", ReplyAction="urn:#SDSnapmirrorBreakResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorBreakResponse SDSnapmirrorBreak(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorBreakRequest request);

        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorGetStatus
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorGetStatus", ReplyAction="urn:#SDSnapmirrorGetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorGetStatusRequest request);

        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorRelease
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorRelease", ReplyAction="urn:#SDSnapmirrorReleaseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorReleaseResponse SDSnapmirrorRelease(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorReleaseRequest request);

        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorResync
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorResync", ReplyAction="urn:#SDSnapmirrorResyncResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorResyncResponse SDSnapmirrorResync(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorResyncRequest request);

        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorUpdate
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorUpdate", ReplyAction="urn:#SDSnapmirrorUpdateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorUpdate", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorUpdate", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDMessage), Action="urn:#SDSnapmirrorUpdate", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorUpdateResponse SDSnapmirrorUpdate(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorUpdateRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapRemote_v1_3Callback {
        
        // CODEGEN: Generating message contract since member name request does not match operation name SDSnapmirrorNotification
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDSnapmirrorNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDSnapmirrorNotification(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_13.SDSnapmirrorNotification request);
    }
}
