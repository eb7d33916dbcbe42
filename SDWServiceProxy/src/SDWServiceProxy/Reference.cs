namespace SDWServiceProxy {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminGetWebServicesInfoRequest {
        
        public SDAdminGetWebServicesInfoRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminGetWebServicesInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.VersionInfo SnapDriveVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("WebServicesInfo")]
        public SDWServiceProxy.WebServiceInfo[] WebServicesInfo;
        
        public SDAdminGetWebServicesInfoResponse() {
        }
        
        public SDAdminGetWebServicesInfoResponse(SDWServiceProxy.VersionInfo SnapDriveVersion, SDWServiceProxy.WebServiceInfo[] WebServicesInfo) {
            this.SnapDriveVersion = SnapDriveVersion;
            this.WebServicesInfo = WebServicesInfo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SDAdminClient : System.ServiceModel.ClientBase<SDWServiceProxy.SDAdmin>, SDWServiceProxy.SDAdmin {
        
        public SDAdminClient() {
        }
        
        public SDAdminClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SDAdminClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDAdminClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDAdminClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        SDWServiceProxy.SDAdminGetWebServicesInfoResponse SDWServiceProxy.SDAdmin.SDAdminGetWebServicesInfo(SDWServiceProxy.SDAdminGetWebServicesInfoRequest request) {
            return base.Channel.SDAdminGetWebServicesInfo(request);
        }
        
        public SDWServiceProxy.VersionInfo SDAdminGetWebServicesInfo(out SDWServiceProxy.WebServiceInfo[] WebServicesInfo) {
            SDWServiceProxy.SDAdminGetWebServicesInfoRequest inValue = new SDWServiceProxy.SDAdminGetWebServicesInfoRequest();
            SDWServiceProxy.SDAdminGetWebServicesInfoResponse retVal = ((SDWServiceProxy.SDAdmin)(this)).SDAdminGetWebServicesInfo(inValue);
            WebServicesInfo = retVal.WebServicesInfo;
            return retVal.SnapDriveVersion;
        }
    }
}
namespace SDWServiceProxy {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxy", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminAPIProxyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.APIProxyRequest Request;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Target;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=2)]
        public uint TimeOut;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Username;
        
        public SDAdminAPIProxyRequest() {
        }
        
        public SDAdminAPIProxyRequest(SDWServiceProxy.APIProxyRequest Request, string Target, uint TimeOut, string Username) {
            this.Request = Request;
            this.Target = Target;
            this.TimeOut = TimeOut;
            this.Username = Username;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxyResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminAPIProxyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.APIProxyResponse APIResponse;
        
        public SDAdminAPIProxyResponse() {
        }
        
        public SDAdminAPIProxyResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.APIProxyResponse APIResponse) {
            this.Message = Message;
            this.APIResponse = APIResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseListInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] ProductNames;
        
        public SDAdminLicenseListInfoRequest() {
        }
        
        public SDAdminLicenseListInfoRequest(string[] ProductNames) {
            this.ProductNames = ProductNames;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseListInfoResponse() {
        }
        
        public SDAdminLicenseListInfoResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.SDLicenseInfo[] Licenses) {
            this.Message = Message;
            this.Licenses = Licenses;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseSetRequest() {
        }
        
        public SDAdminLicenseSetRequest(SDWServiceProxy.SDLicenseInfo[] Licenses) {
            this.Licenses = Licenses;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminLicenseSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SDLicenseInfo[] Licenses;
        
        public SDAdminLicenseSetResponse() {
        }
        
        public SDAdminLicenseSetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.SDLicenseInfo[] Licenses) {
            this.Message = Message;
            this.Licenses = Licenses;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductListInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public string[] ProductNames;
        
        public SDAdminProductListInfoRequest() {
        }
        
        public SDAdminProductListInfoRequest(string[] ProductNames) {
            this.ProductNames = ProductNames;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductListInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SDProductInfo[] Products;
        
        public SDAdminProductListInfoResponse() {
        }
        
        public SDAdminProductListInfoResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.SDProductInfo[] Products) {
            this.Message = Message;
            this.Products = Products;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfig", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductSetConfigRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.ConfigurationParam[] ConfigSets;
        
        public SDAdminProductSetConfigRequest() {
        }
        
        public SDAdminProductSetConfigRequest(string ProductName, SDWServiceProxy.ConfigurationParam[] ConfigSets) {
            this.ProductName = ProductName;
            this.ConfigSets = ConfigSets;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfigResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminProductSetConfigResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        public SDAdminProductSetConfigResponse() {
        }
        
        public SDAdminProductSetConfigResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupport", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSendAutosupportRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.AutosupportMessage AutosupportMessage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StorageSystemName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDStorageResource StorageResource;
        
        public SDAdminSendAutosupportRequest() {
        }
        
        public SDAdminSendAutosupportRequest(SDWServiceProxy.AutosupportMessage AutosupportMessage, string StorageSystemName, SDWServiceProxy.SDStorageResource StorageResource) {
            this.AutosupportMessage = AutosupportMessage;
            this.StorageSystemName = StorageSystemName;
            this.StorageResource = StorageResource;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupportResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSendAutosupportResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        public SDAdminSendAutosupportResponse() {
        }
        
        public SDAdminSendAutosupportResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentials", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSetStorageSystemCredentialsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.StorageSystemCredential[] StorageSystemCredentials;
        
        public SDAdminSetStorageSystemCredentialsRequest() {
        }
        
        public SDAdminSetStorageSystemCredentialsRequest(SDWServiceProxy.StorageSystemCredential[] StorageSystemCredentials) {
            this.StorageSystemCredentials = StorageSystemCredentials;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentialsResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public class SDAdminSetStorageSystemCredentialsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        public SDAdminSetStorageSystemCredentialsResponse() {
        }
        
        public SDAdminSetStorageSystemCredentialsResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SDAdmin_v10Client : System.ServiceModel.ClientBase<SDWServiceProxy.SDAdmin_v10>, SDWServiceProxy.SDAdmin_v10 {
        
        public SDAdmin_v10Client() {
        }
        
        public SDAdmin_v10Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SDAdmin_v10Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDAdmin_v10Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SDAdmin_v10Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        SDWServiceProxy.SDAdminAPIProxyResponse SDWServiceProxy.SDAdmin_v10.SDAdminAPIProxy(SDWServiceProxy.SDAdminAPIProxyRequest request) {
            return base.Channel.SDAdminAPIProxy(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminAPIProxy(SDWServiceProxy.APIProxyRequest Request, string Target, uint TimeOut, string Username, out SDWServiceProxy.APIProxyResponse APIResponse) {
            SDWServiceProxy.SDAdminAPIProxyRequest inValue = new SDWServiceProxy.SDAdminAPIProxyRequest();
            inValue.Request = Request;
            inValue.Target = Target;
            inValue.TimeOut = TimeOut;
            inValue.Username = Username;
            SDWServiceProxy.SDAdminAPIProxyResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminAPIProxy(inValue);
            APIResponse = retVal.APIResponse;
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminLicenseListInfoResponse SDWServiceProxy.SDAdmin_v10.SDAdminLicenseListInfo(SDWServiceProxy.SDAdminLicenseListInfoRequest request) {
            return base.Channel.SDAdminLicenseListInfo(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminLicenseListInfo(string[] ProductNames, out SDWServiceProxy.SDLicenseInfo[] Licenses) {
            SDWServiceProxy.SDAdminLicenseListInfoRequest inValue = new SDWServiceProxy.SDAdminLicenseListInfoRequest();
            inValue.ProductNames = ProductNames;
            SDWServiceProxy.SDAdminLicenseListInfoResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminLicenseListInfo(inValue);
            Licenses = retVal.Licenses;
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminLicenseSetResponse SDWServiceProxy.SDAdmin_v10.SDAdminLicenseSet(SDWServiceProxy.SDAdminLicenseSetRequest request) {
            return base.Channel.SDAdminLicenseSet(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminLicenseSet(ref SDWServiceProxy.SDLicenseInfo[] Licenses) {
            SDWServiceProxy.SDAdminLicenseSetRequest inValue = new SDWServiceProxy.SDAdminLicenseSetRequest();
            inValue.Licenses = Licenses;
            SDWServiceProxy.SDAdminLicenseSetResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminLicenseSet(inValue);
            Licenses = retVal.Licenses;
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminProductListInfoResponse SDWServiceProxy.SDAdmin_v10.SDAdminProductListInfo(SDWServiceProxy.SDAdminProductListInfoRequest request) {
            return base.Channel.SDAdminProductListInfo(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminProductListInfo(string[] ProductNames, out SDWServiceProxy.SDProductInfo[] Products) {
            SDWServiceProxy.SDAdminProductListInfoRequest inValue = new SDWServiceProxy.SDAdminProductListInfoRequest();
            inValue.ProductNames = ProductNames;
            SDWServiceProxy.SDAdminProductListInfoResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminProductListInfo(inValue);
            Products = retVal.Products;
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminProductSetConfigResponse SDWServiceProxy.SDAdmin_v10.SDAdminProductSetConfig(SDWServiceProxy.SDAdminProductSetConfigRequest request) {
            return base.Channel.SDAdminProductSetConfig(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminProductSetConfig(string ProductName, SDWServiceProxy.ConfigurationParam[] ConfigSets) {
            SDWServiceProxy.SDAdminProductSetConfigRequest inValue = new SDWServiceProxy.SDAdminProductSetConfigRequest();
            inValue.ProductName = ProductName;
            inValue.ConfigSets = ConfigSets;
            SDWServiceProxy.SDAdminProductSetConfigResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminProductSetConfig(inValue);
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminSendAutosupportResponse SDWServiceProxy.SDAdmin_v10.SDAdminSendAutosupport(SDWServiceProxy.SDAdminSendAutosupportRequest request) {
            return base.Channel.SDAdminSendAutosupport(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminSendAutosupport(SDWServiceProxy.AutosupportMessage AutosupportMessage, string StorageSystemName, SDWServiceProxy.SDStorageResource StorageResource) {
            SDWServiceProxy.SDAdminSendAutosupportRequest inValue = new SDWServiceProxy.SDAdminSendAutosupportRequest();
            inValue.AutosupportMessage = AutosupportMessage;
            inValue.StorageSystemName = StorageSystemName;
            inValue.StorageResource = StorageResource;
            SDWServiceProxy.SDAdminSendAutosupportResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminSendAutosupport(inValue);
            return retVal.Message;
        }
        
        SDWServiceProxy.SDAdminSetStorageSystemCredentialsResponse SDWServiceProxy.SDAdmin_v10.SDAdminSetStorageSystemCredentials(SDWServiceProxy.SDAdminSetStorageSystemCredentialsRequest request) {
            return base.Channel.SDAdminSetStorageSystemCredentials(request);
        }
        
        public SDWServiceProxy.SDMessage SDAdminSetStorageSystemCredentials(SDWServiceProxy.StorageSystemCredential[] StorageSystemCredentials) {
            SDWServiceProxy.SDAdminSetStorageSystemCredentialsRequest inValue = new SDWServiceProxy.SDAdminSetStorageSystemCredentialsRequest();
            inValue.StorageSystemCredentials = StorageSystemCredentials;
            SDWServiceProxy.SDAdminSetStorageSystemCredentialsResponse retVal = ((SDWServiceProxy.SDAdmin_v10)(this)).SDAdminSetStorageSystemCredentials(inValue);
            return retVal.Message;
        }
    }
}
namespace SDWServiceProxy {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAdd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetMemberAddRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SDStorageResource[] DatasetAccessPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VolumeManagerType;
        
        public SDDatasetMemberAddRequest() {
        }
        
        public SDDatasetMemberAddRequest(string DatasetName, SDWServiceProxy.SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAddResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetMemberAddResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        public SDDatasetMemberAddResponse() {
        }
        
        public SDDatasetMemberAddResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAdd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetBackupAddRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DatasetName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDWServiceProxy.SnapshotLocator[] SnapshotList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public string NodeNameOrId;
        
        public SDDatasetBackupAddRequest() {
        }
        
        public SDDatasetBackupAddRequest(string DatasetName, int BackupVersion, SDWServiceProxy.SnapshotLocator[] SnapshotList, string NodeNameOrId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.SnapshotList = SnapshotList;
            this.NodeNameOrId = NodeNameOrId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAddResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public class SDDatasetBackupAddResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SDWServiceProxy.SDMessage Message;
        
        public SDDatasetBackupAddResponse() {
        }
        
        public SDDatasetBackupAddResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }
}
