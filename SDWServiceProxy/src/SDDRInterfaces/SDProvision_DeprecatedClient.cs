namespace SDDRInterfaces {
    using SDWServiceProxy;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SDProvision_DeprecatedClient : System.ServiceModel.DuplexClientBase<global::SDDRInterfaces.SDProvision_Deprecated>, global::SDDRInterfaces.SDProvision_Deprecated {
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SDProvision_DeprecatedClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        SDProvisionCancelOperationResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionCancelOperation(SDProvisionCancelOperationRequest request) {
            return base.Channel.SDProvisionCancelOperation(request);
        }

        public SDMessage SDProvisionCancelOperation(string OperationTag) {
            SDProvisionCancelOperationRequest inValue = new SDProvisionCancelOperationRequest();
            inValue.OperationTag = OperationTag;
            SDProvisionCancelOperationResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionCancelOperation(inValue);
            return retVal.Message;
        }
        
        SDProvisionConnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionConnectStorage(SDProvisionConnectStorageRequest request) {
            return base.Channel.SDProvisionConnectStorage(request);
        }
        
        public SDMessage SDProvisionConnectStorage(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] ConnectedStorage, out uint OperationTag) {
            SDProvisionConnectStorageRequest inValue = new SDProvisionConnectStorageRequest();
            inValue.StorageConnectParams = StorageConnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionConnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionConnectStorage(inValue);
            ConnectedStorage = retVal.ConnectedStorage;
            OperationTag = retVal.OperationTag;
            return retVal.Message;
        }
        
        SDProvisionDisconnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionDisconnectStorage(SDProvisionDisconnectStorageRequest request) {
            return base.Channel.SDProvisionDisconnectStorage(request);
        }
        
        public SDMessage SDProvisionDisconnectStorage(StorageDisconnectParams[] StorageDisconnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] DisconnectedStorage, out uint OperationTag, out SDMessage message1) {
            SDProvisionDisconnectStorageRequest inValue = new SDProvisionDisconnectStorageRequest();
            inValue.StorageDisconnectParams = StorageDisconnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionDisconnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionDisconnectStorage(inValue);
            DisconnectedStorage = retVal.DisconnectedStorage;
            OperationTag = retVal.OperationTag;
            message1 = retVal.message1;
            return retVal.Message;
        }
        
        SDProvisionValidateConnectStorageResponse SDDRInterfaces.SDProvision_Deprecated.SDProvisionValidateConnectStorage(SDProvisionValidateConnectStorageRequest request) {
            return base.Channel.SDProvisionValidateConnectStorage(request);
        }
        
        public SDMessage SDProvisionValidateConnectStorage(StorageConnectParams[] StorageConnectParams, bool bAbortOnError, uint iConcurrencyLevel, out ConnectedStorage[] ConnectedStorage) {
            SDProvisionValidateConnectStorageRequest inValue = new SDProvisionValidateConnectStorageRequest();
            inValue.StorageConnectParams = StorageConnectParams;
            inValue.bAbortOnError = bAbortOnError;
            inValue.iConcurrencyLevel = iConcurrencyLevel;
            SDProvisionValidateConnectStorageResponse retVal = ((SDProvision_Deprecated)(this)).SDProvisionValidateConnectStorage(inValue);
            ConnectedStorage = retVal.ConnectedStorage;
            return retVal.Message;
        }
    }
  
}
