// The DR provisioning and snapshot contracts and the entity types their messages carry, written from
// SDProvision_DeprecatedClient, the DR message types and the channel clients in SDWServiceProxy.cs.
namespace SDDRInterfaces {
    using System;
    using System.Xml.Serialization;
    using SDWServiceProxy;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", ConfigurationName="SDProvision_Deprecated", CallbackContract=typeof(SDProvision_DeprecatedCallback))]
    public interface SDProvision_Deprecated {

        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionCancelOperation", ReplyAction="urn:#SDProvisionCancelOperationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDProvisionCancelOperationResponse SDProvisionCancelOperation(SDProvisionCancelOperationRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionConnectStorage", ReplyAction="urn:#SDProvisionConnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDProvisionConnectStorageResponse SDProvisionConnectStorage(SDProvisionConnectStorageRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionDisconnectStorage", ReplyAction="urn:#SDProvisionDisconnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDProvisionDisconnectStorageResponse SDProvisionDisconnectStorage(SDProvisionDisconnectStorageRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDProvisionValidateConnectStorage", ReplyAction="urn:#SDProvisionValidateConnectStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDProvisionValidateConnectStorageResponse SDProvisionValidateConnectStorage(SDProvisionValidateConnectStorageRequest request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface SDProvision_DeprecatedCallback {

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#SDProvisionNotification")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SDProvisionNotification(SDProvisionNotification request);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR", ConfigurationName="SDSnapshot_Deprecated")]
    public interface SDSnapshot_Deprecated {

        [System.ServiceModel.OperationContractAttribute(Action="urn:#SDSnapshotGetFlexCloneStatus", ReplyAction="urn:#SDSnapshotGetFlexCloneStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SDSnapshotGetFlexCloneStatusResponse SDSnapshotGetFlexCloneStatus(SDSnapshotGetFlexCloneStatusRequest request);
    }

    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class ClusterGroupParams { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class FileSystemParams { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class HostVolumeParams { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class InitiatorType { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class LunInformation { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class SDBaseDevice { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class SDDiskGroup { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class SDFileSystem { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class SDHostVolume { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class StorageDisconnectParams { }
    [Serializable()] [XmlType(Namespace="http://www.galdalor.com/SnapDrive/DR")] public partial class FlexCloneStatus { }
}
