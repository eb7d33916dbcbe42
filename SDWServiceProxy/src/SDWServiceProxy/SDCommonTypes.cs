// Data types of the storage service's Common and Dataset schemas that the contracts, the clients and
// SmSDBroker use, with the members they touch.
namespace SDWServiceProxy {
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDMessage {
        /// <summary>
        /// XmlSerializer requires an Order on every serialized member once any member has one. A
        /// new property here therefore needs Order 2, and the receiver expects SDError first and
        /// Message second.
        /// </summary>
        [XmlElement(Order=0)]
        public int SDError { get; set; }
        /// <summary>
        /// A null Message is left out of the XML, since the element is not nullable. SDError is an
        /// int, so it is always written, as 0 if never set.
        /// </summary>
        [XmlElement(Order=1)]
        public string Message { get; set; }
    }

    /// <summary>
    /// XmlSerializer writes these values by member name, so the text StorageVolume goes on the
    /// wire. Renaming a member changes the XML, and a property that is never set holds LUN, the
    /// member with value 0.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum ResourceType {
        LUN,
        StorageVolume,
        FileSystem,
        Share,
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDStorageResource : IDisposable {
        [XmlElement(Order=0)]
        public string ResourceName { get; set; }
        [XmlElement(Order=1)]
        public ResourceType ResourceType { get; set; }
        /// <summary>
        /// Dispose does nothing. Implementing IDisposable only lets callers put instances in using
        /// blocks, and the same holds for the other empty Dispose methods in this file.
        /// </summary>
        public void Dispose() {
        }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SnapshotLocator : IDisposable {
        /// <summary>
        /// SnapshotLocator's five elements are written in Order 0 to 4. Any of the four strings or
        /// AccessPoint that is null is omitted rather than sent empty.
        /// </summary>
        [XmlElement(Order=0)]
        public string StorageSystemName { get; set; }
        [XmlElement(Order=1)]
        public string StorageVolumeName { get; set; }
        [XmlElement(Order=2)]
        public string SnapshotName { get; set; }
        [XmlElement(Order=3)]
        public string VersionUuid { get; set; }
        /// <summary>
        /// AccessPoint nests a whole SDStorageResource element, with ResourceName and ResourceType
        /// in that order.
        /// </summary>
        [XmlElement(Order=4)]
        public SDStorageResource AccessPoint { get; set; }
        public void Dispose() {
        }
    }

    /// <summary>
    /// The value is written by name, NTFS or CIFS. NTFS is what a property that is never set
    /// carries.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum FileSystemType {
        NTFS,
        CIFS,
    }

    /// <summary>
    /// These names are uppercase on the wire. HOURLY has value 0, so a BackupInfo,
    /// BackupVersionInfo or BackupIdInfo whose RetentionType is never set sends HOURLY.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum RetentionType {
        HOURLY,
        DAILY,
        WEEKLY,
        MONTHLY,
        UNLIMITED,
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class Metadata : IDisposable {
        /// <summary>
        /// Metadata is a name and value pair of strings. If either is null, only the other element
        /// is written.
        /// </summary>
        [XmlElement(Order=0)]
        public string FieldName { get; set; }
        [XmlElement(Order=1)]
        public string FieldValue { get; set; }
        public void Dispose() {
        }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class StorageResourceMapping {
        /// <summary>
        /// Both resources are nested elements, and a null one is omitted. A mapping with only
        /// OriginalStorageResource set therefore sends one child element.
        /// </summary>
        [XmlElement(Order=0)]
        public SDStorageResource OriginalStorageResource { get; set; }
        [XmlElement(Order=1)]
        public SDStorageResource NewStorageResource { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class AccessPointSpecification : IDisposable {
        [XmlElement(Order=0)]
        public SDStorageResource AccessPoint { get; set; }
        [XmlElement(Order=1)]
        public bool Shared { get; set; }
        /// <summary>
        /// XmlSerializer writes Shared only when SharedSpecified is true, and on reading it sets
        /// SharedSpecified when the element is present. For example, Shared true with
        /// SharedSpecified false sends nothing, and the receiver sees false.
        /// </summary>
        [XmlIgnore()]
        public bool SharedSpecified { get; set; }
        public void Dispose() {
        }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupInfo {
        /// <summary>
        /// All three ints are always written, as 0 when unset. Only NodeName can be missing from
        /// the XML.
        /// </summary>
        [XmlElement(Order=0)]
        public int BackupVersion { get; set; }
        [XmlElement(Order=1)]
        public int BackupId { get; set; }
        [XmlElement(Order=2)]
        public int NodeId { get; set; }
        [XmlElement(Order=3)]
        public string NodeName { get; set; }
        [XmlElement(Order=4)]
        public RetentionType RetentionType { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupLocationInfo {
        /// <summary>
        /// Each locator is a nested SnapshotLocator. Leaving SecondarySnapshotLocator null drops
        /// that element entirely.
        /// </summary>
        [XmlElement(Order=0)]
        public SnapshotLocator PrimarySnapshotLocator { get; set; }
        [XmlElement(Order=1)]
        public SnapshotLocator SecondarySnapshotLocator { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupMetadata {
        /// <summary>
        /// XmlArray writes an outer Metadata element holding one Metadata child per item, named
        /// after the item type. A null array omits the outer element, while an empty array writes
        /// it with no children.
        /// </summary>
        [XmlArray(Order=0)]
        public Metadata[] Metadata { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupVersionInfo {
        [XmlElement(Order=0)]
        public int BackupVersion { get; set; }
        [XmlElement(Order=1)]
        public string BackupDescription { get; set; }
        /// <summary>
        /// ForPropagation is a bool with no Specified companion, so it is always sent, false by
        /// default.
        /// </summary>
        [XmlElement(Order=2)]
        public bool ForPropagation { get; set; }
        [XmlElement(Order=3)]
        public TransferStatus BackupTransferStatus { get; set; }
        [XmlElement(Order=4)]
        public RetentionType RetentionType { get; set; }
        /// <summary>
        /// BackupIds uses the same array layout, with one BackupIdInfo child per entry.
        /// </summary>
        [XmlArray(Order=5)]
        public BackupIdInfo[] BackupIds { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetInfo {
        /// <summary>
        /// Neither enum has a Specified companion, so both are always sent. A DatasetInfo built
        /// without setting them reports ConformanceStatus UNCHECKED and ProtectionStatus PROTECTED,
        /// the first member of each enum.
        /// </summary>
        [XmlElement(Order=0)]
        public ConformanceStatus ConformanceStatus { get; set; }
        [XmlElement(Order=1)]
        public ProtectionStatus ProtectionStatus { get; set; }
        [XmlElement(Order=2)]
        public string ApplicationData { get; set; }
        [XmlElement(Order=3)]
        public bool DpIgnored { get; set; }
        [XmlElement(Order=4)]
        public bool DpSuspended { get; set; }
        [XmlElement(Order=5)]
        public bool Protected { get; set; }
        [XmlElement(Order=6)]
        public int MemberCount { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetMemberInfo {
        /// <summary>
        /// Each access point is written as an SDStorageResource child inside DatasetAccessPoints.
        /// </summary>
        [XmlArray(Order=0)]
        public SDStorageResource[] DatasetAccessPoints { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetPolicyInfo {
        [XmlElement(Order=0)]
        public string PolicyName { get; set; }
        [XmlElement(Order=1)]
        public string Description { get; set; }
        [XmlElement(Order=2)]
        public bool IsModifiable { get; set; }
        [XmlElement(Order=3)]
        public bool IsNDLRCompatible { get; set; }
        /// <summary>
        /// String arrays get item elements named string. Two nodes therefore come out as two string
        /// children inside PolicyNodes.
        /// </summary>
        [XmlArray(Order=4)]
        public string[] PolicyNodes { get; set; }
        /// <summary>
        /// Each connection is written as a PolicyConnectionInfo child inside PolicyConnections.
        /// </summary>
        [XmlArray(Order=5)]
        public PolicyConnectionInfo[] PolicyConnections { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class RetentionInfo {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class RestoreNewPathParam {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class JobResult {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum JobStatus {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class WebServiceInfo {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class StorageSystemCredential {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class SDLicenseInfo {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class SDProductInfo {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class ConfigurationParam {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class AutosupportMessage {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class APIProxyRequest {
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0")]
    public partial class APIProxyResponse {
    }
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class StorageResourceMapping1 : IDisposable {
        /// <summary>
        /// This type carries the same two resources as StorageResourceMapping, plus Shared and
        /// ClusterGroupName. Its own XML type name, StorageResourceMapping1, keeps it distinct from
        /// that type on the wire.
        /// </summary>
        [XmlElement(Order=0)]
        public SDStorageResource OriginalStorageResource { get; set; }
        [XmlElement(Order=1)]
        public SDStorageResource NewStorageResource { get; set; }
        [XmlElement(Order=2)]
        public bool Shared { get; set; }
        /// <summary>
        /// The same rule as in AccessPointSpecification applies: Shared is sent only while
        /// SharedSpecified is true.
        /// </summary>
        [XmlIgnore()]
        public bool SharedSpecified { get; set; }
        [XmlElement(Order=3)]
        public string ClusterGroupName { get; set; }
        public void Dispose() {
        }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupIdInfo {
        /// <summary>
        /// A default instance sends BackupId 0, Local false, NodeId 0 and RetentionType HOURLY.
        /// Only NodeName is omitted when null.
        /// </summary>
        [XmlElement(Order=0)]
        public int BackupId { get; set; }
        [XmlElement(Order=1)]
        public bool Local { get; set; }
        [XmlElement(Order=2)]
        public int NodeId { get; set; }
        [XmlElement(Order=3)]
        public string NodeName { get; set; }
        [XmlElement(Order=4)]
        public RetentionType RetentionType { get; set; }
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class PolicyConnectionInfo {
        /// <summary>
        /// A connection names both of its end nodes by id and by name. ConnectionType defaults to
        /// backup, the member with value 0.
        /// </summary>
        [XmlElement(Order=0)]
        public ConnectionType ConnectionType { get; set; }
        [XmlElement(Order=1)]
        public int FromNodeId { get; set; }
        [XmlElement(Order=2)]
        public string FromNodeName { get; set; }
        [XmlElement(Order=3)]
        public int ToNodeId { get; set; }
        [XmlElement(Order=4)]
        public string ToNodeName { get; set; }
    }

    /// <summary>
    /// These names are lowercase on the wire, backup and mirror, exactly as declared.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ConnectionType {
        backup,
        mirror,
    }

    /// <summary>
    /// The six names are written as declared. PROTECTED is the value a property that is never set
    /// carries.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ProtectionStatus {
        PROTECTED,
        UNINITIALIZED,
        SUSPENDED,
        FAILURE,
        LAG_WARNING,
        LAG_ERROR,
    }

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum ConformanceStatus {
        UNCHECKED,
        CONFORMANT,
        NONCONFORMANT,
    }
}

namespace SDWServiceProxy.SDDataset_10.SDDataset_11 {
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDMessage {
        /// <summary>
        /// This type has the same XML name, namespace and element order as
        /// SDWServiceProxy.SDMessage, so its XML is identical. As a separate CLR type, it cannot be
        /// assigned to the other, and values move between them only by copying SDError and Message.
        /// </summary>
        [XmlElement(Order=0)]
        public int SDError { get; set; }
        [XmlElement(Order=1)]
        public string Message { get; set; }
    }
}

namespace SDWServiceProxy.SDCommon_10.SDCommon_11 {
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class SDMessage {
        /// <summary>
        /// This is a third declaration with the same XML shape. The same copying rule applies among
        /// all three SDMessage types.
        /// </summary>
        [XmlElement(Order=0)]
        public int SDError { get; set; }
        [XmlElement(Order=1)]
        public string Message { get; set; }
    }
}
