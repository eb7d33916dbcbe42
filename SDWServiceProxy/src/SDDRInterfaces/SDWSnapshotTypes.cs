namespace SDDRInterfaces {
    using SDWServiceProxy;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDSnapshotGetFlexCloneStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDSnapshotGetFlexCloneStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        public string[] MountPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        public SDSnapshotGetFlexCloneStatusRequest() {
        }
        
        public SDSnapshotGetFlexCloneStatusRequest(string[] MountPoints, bool bAbortOnError) {
            this.MountPoints = MountPoints;
            this.bAbortOnError = bAbortOnError;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDSnapshotGetFlexCloneStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDSnapshotGetFlexCloneStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public FlexCloneStatus[] FlexCloneStatus;
        
        public SDSnapshotGetFlexCloneStatusResponse() {
        }
        
        public SDSnapshotGetFlexCloneStatusResponse(SDMessage Message, FlexCloneStatus[] FlexCloneStatus) {
            this.Message = Message;
            this.FlexCloneStatus = FlexCloneStatus;
        }
    }
}
