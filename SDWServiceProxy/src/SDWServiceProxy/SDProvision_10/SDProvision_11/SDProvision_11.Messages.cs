// Message contracts of the SDProvision_11 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDProvision_10.SDProvision_11 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateStorageVolume", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class CreateStorageVolumeRequest {
        /// <summary>
        /// The constructor sets nothing, so every member keeps its type default until the caller
        /// assigns it. The wire name comes from WrapperName, not the class name, so renaming the
        /// class leaves the message unchanged.
        /// </summary>
        public CreateStorageVolumeRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateStorageVolumeResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class CreateStorageVolumeResponse {
        /// <summary>
        /// With IsWrapped true, any body parts of this reply are read from inside a single element
        /// named CreateStorageVolumeResponse. A reply with a different element name or namespace
        /// does not bind to this type.
        /// </summary>
        public CreateStorageVolumeResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteStorageVolume", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class DeleteStorageVolumeRequest {
        /// <summary>
        /// Wrapper names in this file follow one pattern: the request uses the operation name, here
        /// DeleteStorageVolume, and the reply uses that name with Response appended.
        /// </summary>
        public DeleteStorageVolumeRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteStorageVolumeResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class DeleteStorageVolumeResponse {
        /// <summary>
        /// Editing WrapperName or WrapperNamespace on any contract here changes the XML the client
        /// writes or expects, so both must match the service's contract exactly.
        /// </summary>
        public DeleteStorageVolumeResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAggregateList", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class GetAggregateListRequest {
        /// <summary>
        /// A new instance carries only what the caller sets before the call; nothing is filled in
        /// here.
        /// </summary>
        public GetAggregateListRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAggregateListResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class GetAggregateListResponse {
        /// <summary>
        /// This is the reply wrapper for GetAggregateList; it pairs with the request above through
        /// the shared namespace and the Response suffix.
        /// </summary>
        public GetAggregateListResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVolumeList", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class GetVolumeListRequest {
        /// <summary>
        /// The GetVolumeList request is wrapped in an element of exactly that name.
        /// </summary>
        public GetVolumeListRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVolumeListResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class GetVolumeListResponse {
        /// <summary>
        /// Reply fields stay at their defaults until the channel fills them from the incoming
        /// message.
        /// </summary>
        public GetVolumeListResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="RenameStorageVolume", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class RenameStorageVolumeRequest {
        /// <summary>
        /// The wrapper element for this request is RenameStorageVolume; the class name adds
        /// Request, but the wire name does not.
        /// </summary>
        public RenameStorageVolumeRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="RenameStorageVolumeResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class RenameStorageVolumeResponse {
        /// <summary>
        /// The reply element is RenameStorageVolumeResponse, in the same namespace as the request.
        /// </summary>
        public RenameStorageVolumeResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionAddInitiator", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionAddInitiatorRequest {
        /// <summary>
        /// From here on, operation names carry the SDProvision prefix in both the class and the
        /// WrapperName.
        /// </summary>
        public SDProvisionAddInitiatorRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionAddInitiatorResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionAddInitiatorResponse {
        /// <summary>
        /// This reply pairs with SDProvisionAddInitiator through the Response suffix on its wrapper
        /// name.
        /// </summary>
        public SDProvisionAddInitiatorResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanConnectStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionCanConnectStorage; members keep their defaults until
        /// assigned.
        /// </summary>
        public SDProvisionCanConnectStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanConnectStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionCanConnectStorage.
        /// </summary>
        public SDProvisionCanConnectStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanCreateStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanCreateStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionCanCreateStorage; the instance starts empty.
        /// </summary>
        public SDProvisionCanCreateStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanCreateStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanCreateStorageResponse {
        /// <summary>
        /// This reply binds only when the incoming element is SDProvisionCanCreateStorageResponse.
        /// </summary>
        public SDProvisionCanCreateStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanExpandStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanExpandStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionCanExpandStorage.
        /// </summary>
        public SDProvisionCanExpandStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCanExpandStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCanExpandStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionCanExpandStorage, in the same namespace as
        /// every contract in this file.
        /// </summary>
        public SDProvisionCanExpandStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCancelOperation", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCancelOperationRequest {
        /// <summary>
        /// The wrapper element is SDProvisionCancelOperation; the caller assigns any members before
        /// sending.
        /// </summary>
        public SDProvisionCancelOperationRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCancelOperationResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCancelOperationResponse {
        /// <summary>
        /// This reply is read from an SDProvisionCancelOperationResponse element.
        /// </summary>
        public SDProvisionCancelOperationResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionConnectStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionConnectStorage.
        /// </summary>
        public SDProvisionConnectStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionConnectStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionConnectStorage.
        /// </summary>
        public SDProvisionConnectStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCreateStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCreateStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionCreateStorage; nothing is initialised here.
        /// </summary>
        public SDProvisionCreateStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionCreateStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionCreateStorageResponse {
        /// <summary>
        /// This reply is read from an SDProvisionCreateStorageResponse element.
        /// </summary>
        public SDProvisionCreateStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDeleteStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionDeleteStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionDeleteStorage.
        /// </summary>
        public SDProvisionDeleteStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDeleteStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionDeleteStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionDeleteStorage.
        /// </summary>
        public SDProvisionDeleteStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDisconnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionDisconnectStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionDisconnectStorage; members start at their defaults.
        /// </summary>
        public SDProvisionDisconnectStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionDisconnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionDisconnectStorageResponse {
        /// <summary>
        /// This reply is read from an SDProvisionDisconnectStorageResponse element.
        /// </summary>
        public SDProvisionDisconnectStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionExpandStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionExpandStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionExpandStorage.
        /// </summary>
        public SDProvisionExpandStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionExpandStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionExpandStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionExpandStorage.
        /// </summary>
        public SDProvisionExpandStorageResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationResults", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionGetOperationResultsRequest {
        /// <summary>
        /// The wrapper element is SDProvisionGetOperationResults; the caller sets the members
        /// before the call.
        /// </summary>
        public SDProvisionGetOperationResultsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationResultsResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionGetOperationResultsResponse {
        /// <summary>
        /// This reply is read from an SDProvisionGetOperationResultsResponse element.
        /// </summary>
        public SDProvisionGetOperationResultsResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionGetOperationStatusRequest {
        /// <summary>
        /// The wrapper element is SDProvisionGetOperationStatus.
        /// </summary>
        public SDProvisionGetOperationStatusRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionGetOperationStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionGetOperationStatusResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionGetOperationStatus.
        /// </summary>
        public SDProvisionGetOperationStatusResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionNotification", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionNotification {
        /// <summary>
        /// Unlike its neighbours, this message has no Request or Response suffix: class and wrapper
        /// are both SDProvisionNotification. The SDProvisionNotificationDelegate in
        /// SDServiceChannels.cs takes the SDDRInterfaces type of that name, not this one.
        /// </summary>
        public SDProvisionNotification() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionRemoveInitiator", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionRemoveInitiatorRequest {
        /// <summary>
        /// The wrapper element is SDProvisionRemoveInitiator; members keep their defaults until
        /// assigned.
        /// </summary>
        public SDProvisionRemoveInitiatorRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionRemoveInitiatorResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionRemoveInitiatorResponse {
        /// <summary>
        /// This reply is read from an SDProvisionRemoveInitiatorResponse element.
        /// </summary>
        public SDProvisionRemoveInitiatorResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorage", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionValidateConnectStorageRequest {
        /// <summary>
        /// The wrapper element is SDProvisionValidateConnectStorage.
        /// </summary>
        public SDProvisionValidateConnectStorageRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDProvisionValidateConnectStorageResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1", IsWrapped=true)]
    public partial class SDProvisionValidateConnectStorageResponse {
        /// <summary>
        /// This is the reply wrapper for SDProvisionValidateConnectStorage and the last pair in
        /// this namespace.
        /// </summary>
        public SDProvisionValidateConnectStorageResponse() {
        }
    }
}
