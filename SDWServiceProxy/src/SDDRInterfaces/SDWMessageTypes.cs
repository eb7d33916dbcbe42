namespace SDDRInterfaces {
    using SDWServiceProxy;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionCancelOperation", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionCancelOperationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OperationTag;
        
        public SDProvisionCancelOperationRequest() {
        }
        
        public SDProvisionCancelOperationRequest(string OperationTag) {
            this.OperationTag = OperationTag;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionCancelOperationResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionCancelOperationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDProvisionCancelOperationResponse() {
        }
        
        public SDProvisionCancelOperationResponse(SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionConnectStorageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageConnectParams[] StorageConnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionConnectStorageRequest() {
        }
        
        public SDProvisionConnectStorageRequest(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageConnectParams = StorageConnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionConnectStorageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ConnectedStorage[] ConnectedStorage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint OperationTag;
        
        public SDProvisionConnectStorageResponse() {
        }
        
        public SDProvisionConnectStorageResponse(SDMessage Message, ConnectedStorage[] ConnectedStorage, uint OperationTag) {
            this.Message = Message;
            this.ConnectedStorage = ConnectedStorage;
            this.OperationTag = OperationTag;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionDisconnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionDisconnectStorageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageDisconnectParams[] StorageDisconnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionDisconnectStorageRequest() {
        }
        
        public SDProvisionDisconnectStorageRequest(StorageDisconnectParams[] StorageDisconnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageDisconnectParams = StorageDisconnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionDisconnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionDisconnectStorageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ConnectedStorage[] DisconnectedStorage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint OperationTag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="message", Namespace="http://www.galdalor.com/SnapDrive/DR", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage message1;
        
        public SDProvisionDisconnectStorageResponse() {
        }
        
        public SDProvisionDisconnectStorageResponse(SDMessage Message, ConnectedStorage[] DisconnectedStorage, uint OperationTag, SDMessage message1) {
            this.Message = Message;
            this.DisconnectedStorage = DisconnectedStorage;
            this.OperationTag = OperationTag;
            this.message1 = message1;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionNotification", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionNotification {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        public string OperationTag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        public SDProvisionNotification() {
        }
        
        public SDProvisionNotification(string OperationTag, SDMessage Message) {
            this.OperationTag = OperationTag;
            this.Message = Message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionValidateConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionValidateConnectStorageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StorageConnectParams[] StorageConnectParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        public bool bAbortOnError;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=2)]
        public uint iConcurrencyLevel;
        
        public SDProvisionValidateConnectStorageRequest() {
        }
        
        public SDProvisionValidateConnectStorageRequest(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel) {
            this.StorageConnectParams = StorageConnectParams;
            this.bAbortOnError = bAbortOnError;
            this.iConcurrencyLevel = iConcurrencyLevel;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="SDProvisionValidateConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR")]
    public class SDProvisionValidateConnectStorageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ConnectedStorage[] ConnectedStorage;
        
        public SDProvisionValidateConnectStorageResponse() {
        }
        
        public SDProvisionValidateConnectStorageResponse(SDMessage Message, ConnectedStorage[] ConnectedStorage) {
            this.Message = Message;
            this.ConnectedStorage = ConnectedStorage;
        }
    }
}
