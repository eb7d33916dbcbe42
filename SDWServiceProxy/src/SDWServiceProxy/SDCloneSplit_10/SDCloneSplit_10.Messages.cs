// Message contracts of the SDCloneSplit_10 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDCloneSplit_10 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitEstimate", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitEstimateRequest {
        /// <summary>
        /// Clone split requests are wrapped in elements named after the operation, here
        /// SDCloneSplitEstimate. They sit in their own CloneSplit v_1.0 namespace, apart from both
        /// the Admin and DR namespaces.
        /// </summary>
        public SDCloneSplitEstimateRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitEstimateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitEstimateResponse {
        /// <summary>
        /// Replies append Response to the wrapper name. Only WrapperName and WrapperNamespace reach
        /// the wire, so renaming the class does not affect matching.
        /// </summary>
        public SDCloneSplitEstimateResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitResult", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitResultRequest {
        public SDCloneSplitResultRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitResultResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitResultResponse {
        public SDCloneSplitResultResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStartRequest {
        /// <summary>
        /// The start request is wrapped as SDCloneSplitStart. The constructor sets nothing, so the
        /// message goes out in its default state unless the caller fills it in first.
        /// </summary>
        public SDCloneSplitStartRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStartResponse {
        public SDCloneSplitStartResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStatusRequest {
        /// <summary>
        /// Status, result and stop requests follow the same pattern, each wrapped by its operation
        /// name in the CloneSplit namespace.
        /// </summary>
        public SDCloneSplitStatusRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStatusResponse {
        public SDCloneSplitStatusResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStop", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStopRequest {
        public SDCloneSplitStopRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDCloneSplitStopResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/CloneSplit/v_1.0", IsWrapped=true)]
    public partial class SDCloneSplitStopResponse {
        /// <summary>
        /// The stop reply is wrapped as SDCloneSplitStopResponse, the last pair in this namespace.
        /// </summary>
        public SDCloneSplitStopResponse() {
        }
    }
}
