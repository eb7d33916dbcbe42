// Message contracts of the SDSnapshot_11 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDSnapshot_10.SDSnapshot_11 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCanCreateFlexClone", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCanCreateFlexCloneRequest {
        /// <summary>
        /// Every contract in this file uses the namespace ending in v_1_1. The wrapper names match
        /// those of SDSnapshot_10, so the namespace alone separates the two versions in the XML.
        /// </summary>
        public SDSnapshotCanCreateFlexCloneRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCanCreateFlexCloneResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCanCreateFlexCloneResponse {
        /// <summary>
        /// As in the 1.0 contracts, each reply wrapper here is its request wrapper name with
        /// Response appended.
        /// </summary>
        public SDSnapshotCanCreateFlexCloneResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCapabilityInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCapabilityInfoRequest {
        public SDSnapshotCapabilityInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCapabilityInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCapabilityInfoResponse {
        public SDSnapshotCapabilityInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotConnectRequest1 {
        /// <summary>
        /// The class name ends in 1, but WrapperName is still SDSnapshotConnect, so the suffix
        /// never appears on the wire. Only the C# name differs from the 1.0
        /// SDSnapshotConnectRequest.
        /// </summary>
        public SDSnapshotConnectRequest1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotConnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotConnectResponse1 {
        /// <summary>
        /// The reply carries the same suffix, so the request and reply classes of one operation
        /// pair up by name: SDSnapshotConnectRequest1 with SDSnapshotConnectResponse1.
        /// </summary>
        public SDSnapshotConnectResponse1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCreateRequest {
        /// <summary>
        /// Create, delete, rename and the job operations keep unsuffixed class names here, which
        /// repeat the SDSnapshot_10 names. Code that imports both namespaces must qualify them.
        /// </summary>
        public SDSnapshotCreateRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotCreateResponse {
        public SDSnapshotCreateResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotDeleteRequest {
        public SDSnapshotDeleteRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotDeleteResponse {
        public SDSnapshotDeleteResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotDisconnectRequest1 {
        /// <summary>
        /// Disconnect carries the same 1 suffix as connect; the element written is
        /// SDSnapshotDisconnect in the v_1_1 namespace.
        /// </summary>
        public SDSnapshotDisconnectRequest1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotDisconnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotDisconnectResponse1 {
        public SDSnapshotDisconnectResponse1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobResult", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotJobResultRequest {
        /// <summary>
        /// Because IsWrapped is true, the SOAP body of this request is one SDSnapshotJobResult
        /// element whose children are the contract's body members.
        /// </summary>
        public SDSnapshotJobResultRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobResultResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotJobResultResponse {
        public SDSnapshotJobResultResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotJobStatusRequest {
        /// <summary>
        /// The public parameterless constructor lets a caller build the status request with no
        /// arguments.
        /// </summary>
        public SDSnapshotJobStatusRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotJobStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotJobStatusResponse {
        public SDSnapshotJobStatusResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRename", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotRenameRequest {
        /// <summary>
        /// The single-snapshot rename keeps the wrapper SDSnapshotRename. SDSnapshotsRename, with
        /// the plural s, is a separate message further down.
        /// </summary>
        public SDSnapshotRenameRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRenameResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotRenameResponse {
        public SDSnapshotRenameResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestore", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotRestoreRequest1 {
        /// <summary>
        /// Restore is the third pair whose class names carry the 1 suffix, after connect and
        /// disconnect, and its wrapper names are unchanged.
        /// </summary>
        public SDSnapshotRestoreRequest1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotRestoreResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotRestoreResponse1 {
        public SDSnapshotRestoreResponse1() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotsDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotsDeleteRequest {
        /// <summary>
        /// SDSnapshotsDelete differs from SDSnapshotDelete by one letter in its wrapper name. WCF
        /// matches the exact string, so these are distinct messages, and this one has no
        /// counterpart among the SDSnapshot_10 contracts.
        /// </summary>
        public SDSnapshotsDeleteRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotsDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotsDeleteResponse {
        /// <summary>
        /// The reply follows the same rule: the plural wrapper name with Response appended.
        /// </summary>
        public SDSnapshotsDeleteResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotsRename", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotsRenameRequest {
        /// <summary>
        /// The plural rename request, like the plural delete, is declared only in this v_1_1
        /// namespace.
        /// </summary>
        public SDSnapshotsRenameRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDSnapshotsRenameResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1", IsWrapped=true)]
    public partial class SDSnapshotsRenameResponse {
        /// <summary>
        /// This is the last reply in the file. Changing its WrapperName or WrapperNamespace, not
        /// its class name, is what alters the XML the client expects.
        /// </summary>
        public SDSnapshotsRenameResponse() {
        }
    }
}
