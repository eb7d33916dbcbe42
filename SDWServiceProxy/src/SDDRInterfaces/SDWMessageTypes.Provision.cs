// Message contracts of the SDDRInterfaces operations, written from the contracts and callers that use them.
namespace SDDRInterfaces {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionAddInitiator", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionAddInitiatorRequest {
        /// <summary>
        /// The constructor creates an empty request. Because IsWrapped is true, the body goes out
        /// inside one SDProvisionAddInitiator element in the DR namespace. With IsWrapped false,
        /// the parts would sit directly in the SOAP body.
        /// </summary>
        public SDProvisionAddInitiatorRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionAddInitiatorResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionAddInitiatorResponse {
        /// <summary>
        /// Response wrappers keep their class name as is, while request wrappers drop the Request
        /// suffix. For example, SDProvisionAddInitiatorRequest travels as SDProvisionAddInitiator,
        /// and its reply as SDProvisionAddInitiatorResponse.
        /// </summary>
        public SDProvisionAddInitiatorResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanConnectStorageRequest {
        /// <summary>
        /// Only WrapperName and WrapperNamespace reach the wire. Renaming this class goes unnoticed
        /// by the service, but editing either attribute value stops the message from matching.
        /// </summary>
        public SDProvisionCanConnectStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanConnectStorageResponse {
        public SDProvisionCanConnectStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanCreateStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanCreateStorageRequest {
        /// <summary>
        /// The constructor sets nothing, so a new request is sent in its default state unless the
        /// caller assigns values before sending.
        /// </summary>
        public SDProvisionCanCreateStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanCreateStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanCreateStorageResponse {
        public SDProvisionCanCreateStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanExpandStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanExpandStorageRequest {
        public SDProvisionCanExpandStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanExpandStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCanExpandStorageResponse {
        public SDProvisionCanExpandStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCreateStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCreateStorageRequest {
        /// <summary>
        /// All wrappers in this file share the namespace of the SDProvision_Deprecated service
        /// contract and the DR entity types in SDDRContracts.cs, so they form one XML vocabulary.
        /// </summary>
        public SDProvisionCreateStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCreateStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionCreateStorageResponse {
        public SDProvisionCreateStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDeleteStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionDeleteStorageRequest {
        /// <summary>
        /// The delete request is wrapped as SDProvisionDeleteStorage and its reply as
        /// SDProvisionDeleteStorageResponse, following the same naming rule.
        /// </summary>
        public SDProvisionDeleteStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDeleteStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionDeleteStorageResponse {
        public SDProvisionDeleteStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionExpandStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionExpandStorageRequest {
        public SDProvisionExpandStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionExpandStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionExpandStorageResponse {
        public SDProvisionExpandStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationResults", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionGetOperationResultsRequest {
        /// <summary>
        /// The results and status pairs use SDProvisionGetOperationResults and
        /// SDProvisionGetOperationStatus as request wrappers. Each reply appends Response to those
        /// names.
        /// </summary>
        public SDProvisionGetOperationResultsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationResultsResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionGetOperationResultsResponse {
        public SDProvisionGetOperationResultsResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionGetOperationStatusRequest {
        public SDProvisionGetOperationStatusRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionGetOperationStatusResponse {
        public SDProvisionGetOperationStatusResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionRemoveInitiator", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionRemoveInitiatorRequest {
        /// <summary>
        /// This wrapper differs from the AddInitiator one only in the operation part of its name.
        /// Since both share one namespace, that name alone tells the two messages apart.
        /// </summary>
        public SDProvisionRemoveInitiatorRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionRemoveInitiatorResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/DR", IsWrapped=true)]
    public partial class SDProvisionRemoveInitiatorResponse {
        /// <summary>
        /// The reply arrives wrapped as SDProvisionRemoveInitiatorResponse. Its empty constructor
        /// leaves it in its default state until the formatter fills it from the message.
        /// </summary>
        public SDProvisionRemoveInitiatorResponse() {
        }
    }
}
