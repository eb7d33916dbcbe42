#pragma warning disable 1591

namespace SDWServiceProxy.SDSnapRemote_10 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDSnapRemote_v1.0", Namespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", ConfigurationName="SDSnapRemote_v1" +
        "0", CallbackContract=typeof(SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_v10Callback))]
    public interface SDSnapRemote_v10 {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorBreak", ReplyAction="urn:#SDSnapmirrorBreakResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorBreak", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorBreakResponse SDSnapmirrorBreak(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorBreakRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorGetStatus", ReplyAction="urn:#SDSnapmirrorGetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorGetStatus", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorGetStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorRelease", ReplyAction="urn:#SDSnapmirrorReleaseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorRelease", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorReleaseResponse SDSnapmirrorRelease(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorReleaseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapmirrorResync", ReplyAction="urn:#SDSnapmirrorResyncResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDInvalidConfigFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDNotSupportedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDCommon_10.SDCommon_11.SDMessage), Action="urn:#SDSnapmirrorResync", Name="SDAccessDeniedFault", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorResyncResponse SDSnapmirrorResync(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorResyncRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDSnapRemote_v10Callback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDSnapmirrorNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDSnapmirrorNotification(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorNotification request);
    }
}
#pragma warning restore 1591
