// Message contracts of the SDSnapRemote_10 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDSnapRemote_10 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorBreak", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorBreakRequest {
        /// <summary>
        /// The constructor sets nothing. The wrapper namespace here writes its version with a dot,
        /// unlike the underscore form in the provision contracts, and each form must match its own
        /// service exactly or the message will not bind.
        /// </summary>
        public SDSnapmirrorBreakRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorBreakResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorBreakResponse {
        /// <summary>
        /// This reply is read from an SDSnapmirrorBreakResponse element in the same namespace as
        /// its request.
        /// </summary>
        public SDSnapmirrorBreakResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorGetStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorGetStatusRequest {
        /// <summary>
        /// The wrapper element is SDSnapmirrorGetStatus; members stay at their defaults until the
        /// caller assigns them.
        /// </summary>
        public SDSnapmirrorGetStatusRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorGetStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorGetStatusResponse {
        /// <summary>
        /// This is the reply wrapper for SDSnapmirrorGetStatus.
        /// </summary>
        public SDSnapmirrorGetStatusResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorNotification", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorNotification {
        /// <summary>
        /// This is the type that SDSnapmirrorNotificationDelegate in SDServiceChannels.cs takes as
        /// its argument. It has no Request or Response suffix, and its wrapper name matches the
        /// class name.
        /// </summary>
        public SDSnapmirrorNotification() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorRelease", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorReleaseRequest {
        /// <summary>
        /// The wrapper element is SDSnapmirrorRelease.
        /// </summary>
        public SDSnapmirrorReleaseRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorReleaseResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorReleaseResponse {
        /// <summary>
        /// This reply is read from an SDSnapmirrorReleaseResponse element.
        /// </summary>
        public SDSnapmirrorReleaseResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorResync", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorResyncRequest {
        /// <summary>
        /// The wrapper element is SDSnapmirrorResync; nothing is initialised here.
        /// </summary>
        public SDSnapmirrorResyncRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapmirrorResyncResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/SnapRemote/v_1.0", IsWrapped=true)]
    public partial class SDSnapmirrorResyncResponse {
        /// <summary>
        /// This is the reply wrapper for SDSnapmirrorResync, the last pair in this namespace.
        /// </summary>
        public SDSnapmirrorResyncResponse() {
        }
    }
}
