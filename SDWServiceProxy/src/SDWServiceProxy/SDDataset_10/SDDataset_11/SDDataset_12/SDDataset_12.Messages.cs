// Message contracts of the SDDataset_12 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDFMProxy", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped=true)]
    public partial class SDDatasetDFMProxyRequest : System.IDisposable {
        /// <summary>
        /// The only body member, placed at Order 0 inside the SDDatasetDFMProxy wrapper element in
        /// the v_1_2 namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order=0)]
        public string Request;
        /// <summary>
        /// Leaves Request null, so the message carries no request text unless the field is set
        /// afterwards.
        /// </summary>
        public SDDatasetDFMProxyRequest() {
        }
        public SDDatasetDFMProxyRequest(string Request) {
            this.Request = Request;
        }
        /// <summary>
        /// Holds no resources, so Dispose does nothing and the object stays usable afterwards.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDFMProxyResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped=true)]
    public partial class SDDatasetDFMProxyResponse : System.IDisposable {
        /// <summary>
        /// The reply payload, read at Order 0 inside the SDDatasetDFMProxyResponse wrapper in the
        /// same v_1_2 namespace as the request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        public SDDatasetDFMProxyResponse() {
        }
        public SDDatasetDFMProxyResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// As with the request, there is nothing to release here.
        /// </summary>
        public void Dispose() {
        }
    }
}
