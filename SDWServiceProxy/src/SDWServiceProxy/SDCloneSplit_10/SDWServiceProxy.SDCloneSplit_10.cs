#pragma warning disable 1591

namespace SDWServiceProxy.SDCloneSplit_10 {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="SDCloneSplit_v1.0", Namespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", ConfigurationName="SDCloneSplit_v10")]
    public interface SDCloneSplit_v10 {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDCloneSplitEstimate", ReplyAction="urn:#SDCloneSplitEstimateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDCloneSplitEstimate", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDCloneSplit_10.SDCloneSplitEstimateResponse SDCloneSplitEstimate(SDWServiceProxy.SDCloneSplit_10.SDCloneSplitEstimateRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDCloneSplitStart", ReplyAction="urn:#SDCloneSplitStartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDCloneSplitStart", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SplitStartResults")]
        SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStartResponse SDCloneSplitStart(SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStartRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDCloneSplitStatus", ReplyAction="urn:#SDCloneSplitStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDCloneSplitStatus", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStatusResponse SDCloneSplitStatus(SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStatusRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDCloneSplitStop", ReplyAction="urn:#SDCloneSplitStopResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDCloneSplitStop", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStopResponse SDCloneSplitStop(SDWServiceProxy.SDCloneSplit_10.SDCloneSplitStopRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDCloneSplitResult", ReplyAction="urn:#SDCloneSplitResultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SDWServiceProxy.SDMessage), Action="urn:#SDCloneSplitResult", Name="SDMessage", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Message")]
        SDWServiceProxy.SDCloneSplit_10.SDCloneSplitResultResponse SDCloneSplitResult(SDWServiceProxy.SDCloneSplit_10.SDCloneSplitResultRequest request);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0")]
    public enum SplitMode {
        
        /// <remarks/>
        async,
        
        /// <remarks/>
        sync,
    }
}

#pragma warning restore 1591
