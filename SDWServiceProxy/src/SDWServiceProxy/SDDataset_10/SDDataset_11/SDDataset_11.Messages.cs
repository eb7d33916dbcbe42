// Message contracts of the SDDataset_11 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDDataset_10.SDDataset_11 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAdd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupAddRequest : System.IDisposable {
        /// <summary>
        /// DatasetName is the first child of the SDDatasetBackupAdd wrapper element. Each Order
        /// value sets a member's position in the body, so this request serializes as DatasetName,
        /// BackupVersion, SnapshotList, NodeNameOrId (Orders 0 to 3). Renumbering an Order moves
        /// that element and changes the XML the service receives, even if the C# field order stays
        /// the same.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a plain int, so it is always written. An instance built with the
        /// parameterless constructor and never assigned sends 0 here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// SnapshotList is sent third, after BackupVersion and before NodeNameOrId. The field is an
        /// ordinary array reference that may be null, and nothing in this class sets a required
        /// length.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public SDWServiceProxy.SnapshotLocator[] SnapshotList;
        /// <summary>
        /// NodeNameOrId comes last in this wrapper. SDDatasetBackupSnapshotCreateRequest further
        /// down uses the same two fields in the opposite order: NodeNameOrId at Order 2 and
        /// SnapshotList at Order 3.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public string NodeNameOrId;
        /// <summary>
        /// The parameterless constructor leaves every field at its language default: null for
        /// DatasetName, SnapshotList and NodeNameOrId, and 0 for BackupVersion. The caller must
        /// assign fields afterwards for any of them to carry real values.
        /// </summary>
        public SDDatasetBackupAddRequest() {
        }
        /// <summary>
        /// Parameters are listed in the same sequence as the body Order values. A positional call
        /// therefore reads in wire order, but the two string parameters can be swapped without any
        /// compile error.
        /// </summary>
        public SDDatasetBackupAddRequest(string DatasetName, int BackupVersion, SDWServiceProxy.SnapshotLocator[] SnapshotList, string NodeNameOrId) {
            // The this. prefix is required because each parameter hides the field of the same
            // name. Without it the statement would assign the parameter to itself, and the field
            // would keep its default.
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            // Only the array reference is stored, and its elements are not duplicated. Changes the
            // caller makes to that array before the message is sent therefore appear in the
            // request.
            this.SnapshotList = SnapshotList;
            this.NodeNameOrId = NodeNameOrId;
        }
        /// <summary>
        /// The Dispose body is empty. It releases nothing and does not clear any field, so a using
        /// statement around an instance only limits its scope.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupAddResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupAddResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupAddResponse wrapper carries a single body member, Message, at Order
        /// 0. Every response contract in this file places Message at Order 0, ahead of any payload
        /// fields.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null. It is a valid way to build an empty response
        /// object before its field is filled.
        /// </summary>
        public SDDatasetBackupAddResponse() {
        }
        /// <summary>
        /// This constructor stores the given Message reference as is, without validating it or
        /// wrapping it.
        /// </summary>
        public SDDatasetBackupAddResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is also empty, so disposing a response does not clear or release Message.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupConnectRequest1 : System.IDisposable {
        /// <summary>
        /// The wire element name is SDDatasetBackupConnect, taken from WrapperName, even though the
        /// class is named SDDatasetBackupConnectRequest1. The XML depends only on the attribute.
        /// This request has six ordered members, from DatasetName at Order 0 to
        /// PrefixForVolumeCloneName at Order 5.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is sent as a required int, next to the separate BackupId at Order 2. Both
        /// default to 0 when left unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a second plain int that is independent of BackupVersion. The two numbers are
        /// stored and sent separately, with no link between them in this class.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// PrimarySnapshots holds SnapshotLocator entries, the same element type that SnapshotList
        /// uses in the BackupAdd and SnapshotCreate requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] PrimarySnapshots;
        /// <summary>
        /// StorageResourceMappings uses the StorageResourceMapping1 element type. The response's
        /// ConnectedStorageResources field has this same type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=4)]
        public SDWServiceProxy.StorageResourceMapping1[] StorageResourceMappings;
        /// <summary>
        /// PrefixForVolumeCloneName is a plain string sent last. It stays null when the request is
        /// built without the six-argument constructor.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=5)]
        public string PrefixForVolumeCloneName;
        /// <summary>
        /// With the parameterless constructor, both arrays and both strings are null and both ints
        /// are 0.
        /// </summary>
        public SDDatasetBackupConnectRequest1() {
        }
        /// <summary>
        /// The six parameters follow Orders 0 to 5. Two adjacent int parameters, BackupVersion and
        /// BackupId, can be swapped at a call site without a compile error, which would silently
        /// exchange their values on the wire.
        /// </summary>
        public SDDatasetBackupConnectRequest1(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.StorageResourceMapping1[] StorageResourceMappings, string PrefixForVolumeCloneName) {
            // Each assignment copies one argument into its same-named field. Array arguments keep
            // their identity, as in the other constructors in this file.
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.PrimarySnapshots = PrimarySnapshots;
            this.StorageResourceMappings = StorageResourceMappings;
            this.PrefixForVolumeCloneName = PrefixForVolumeCloneName;
        }
        /// <summary>
        /// This Dispose is empty, so disposing the request leaves its arrays and strings untouched.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupConnectResponse1 : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupConnectResponse wrapper holds Message first and then
        /// ConnectedStorageResources. The class name carries a 1 suffix, but that does not appear
        /// on the wire.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// ConnectedStorageResources is an array of StorageResourceMapping1, the same element type
        /// the request uses for StorageResourceMappings. Instances of that type can move between
        /// the two fields without conversion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.StorageResourceMapping1[] ConnectedStorageResources;
        /// <summary>
        /// This constructor leaves both Message and ConnectedStorageResources null.
        /// </summary>
        public SDDatasetBackupConnectResponse1() {
        }
        /// <summary>
        /// Both references are stored directly. The array is not duplicated.
        /// </summary>
        public SDDatasetBackupConnectResponse1(SDWServiceProxy.SDMessage Message, SDWServiceProxy.StorageResourceMapping1[] ConnectedStorageResources) {
            this.Message = Message;
            this.ConnectedStorageResources = ConnectedStorageResources;
        }
        /// <summary>
        /// Disposing the response does nothing to either field.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupDeleteRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupDelete request has four members: DatasetName, BackupVersion, BackupId
        /// and WhatToDelete, at Orders 0 to 3.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a required int, sent as 0 if never assigned.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a second required int, independent of BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// The WhatToDelete field is typed from the enclosing SDWServiceProxy.SDDataset_10
        /// namespace. Every other member type in this file comes from the SDWServiceProxy root
        /// namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.SDDataset_10.WhatToDelete WhatToDelete;
        /// <summary>
        /// The parameterless constructor leaves DatasetName null and both ints at 0. WhatToDelete
        /// takes its type's default value.
        /// </summary>
        public SDDatasetBackupDeleteRequest() {
        }
        /// <summary>
        /// The arguments follow the body Order values 0 to 3.
        /// </summary>
        public SDDatasetBackupDeleteRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SDDataset_10.WhatToDelete WhatToDelete) {
            // The field and the parameter share a name, so this. selects the field.
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.WhatToDelete = WhatToDelete;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupDeleteResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupDeleteResponse wrapper has a single body member, Message at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupDeleteResponse() {
        }
        /// <summary>
        /// This constructor stores the supplied Message reference unchanged.
        /// </summary>
        public SDDatasetBackupDeleteResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupEnd request has two members, DatasetName at Order 0 and BackupVersion
        /// at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a non-nullable int, so this request always sends a version number,
        /// which is 0 if none was set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// This constructor gives DatasetName null and BackupVersion 0.
        /// </summary>
        public SDDatasetBackupEndRequest() {
        }
        /// <summary>
        /// The two arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetBackupEndRequest(string DatasetName, int BackupVersion) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupLocationGet request holds DatasetName, then a nullable BackupVersion,
        /// then a plain BackupId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// Most requests in this file use a plain int for BackupVersion, but this one is Nullable.
        /// A caller can leave it without a value, whereas BackupId at Order 2 always carries a
        /// number.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<int> BackupVersion;
        /// <summary>
        /// BackupId is a plain int, so it is written even when unset, as 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// The parameterless constructor leaves DatasetName null, BackupVersion null (no value) and
        /// BackupId 0.
        /// </summary>
        public SDDatasetBackupLocationGetRequest() {
        }
        /// <summary>
        /// For example, passing (name, null, 7) sends a request with no version and BackupId 7,
        /// while (name, 3, 7) sends version 3 and id 7.
        /// </summary>
        public SDDatasetBackupLocationGetRequest(string DatasetName, System.Nullable<int> BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetRequest1 : System.IDisposable {
        /// <summary>
        /// SDDatasetBackupLocationGetRequest1 has the same WrapperName, namespace, member names,
        /// types and Orders as SDDatasetBackupLocationGetRequest, so both classes produce identical
        /// body XML and only the CLR type differs. Editing one without the other makes the two
        /// diverge on the wire.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// Like the twin class, this BackupVersion is Nullable&lt;int&gt; and may carry no value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<int> BackupVersion;
        /// <summary>
        /// BackupId stays a plain int here as well.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// This constructor has the same defaults as the twin class: null name, null version and 0
        /// id.
        /// </summary>
        public SDDatasetBackupLocationGetRequest1() {
        }
        /// <summary>
        /// The parameter list matches the twin's constructor exactly, so the same arguments give
        /// the same message.
        /// </summary>
        public SDDatasetBackupLocationGetRequest1(string DatasetName, System.Nullable<int> BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupLocationGetResponse wrapper carries Message at Order 0, followed by a
        /// BackupLocationInfo array at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupLocations is an array of BackupLocationInfo. This class sets no bounds on its
        /// length and does not require it to be non-null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupLocationInfo[] BackupLocations;
        /// <summary>
        /// This constructor leaves both Message and BackupLocations null.
        /// </summary>
        public SDDatasetBackupLocationGetResponse() {
        }
        /// <summary>
        /// Both references are stored directly, so the array is not duplicated.
        /// </summary>
        public SDDatasetBackupLocationGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupLocationInfo[] BackupLocations) {
            this.Message = Message;
            this.BackupLocations = BackupLocations;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetResponse1 : System.IDisposable {
        /// <summary>
        /// SDDatasetBackupLocationGetResponse1 is a wire-identical twin of
        /// SDDatasetBackupLocationGetResponse, with the same wrapper, namespace, members and
        /// Orders, so either type reads the same XML.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupLocations has the same type and Order as in the twin response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupLocationInfo[] BackupLocations;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetBackupLocationGetResponse1() {
        }
        /// <summary>
        /// This constructor mirrors the twin's two-argument constructor.
        /// </summary>
        public SDDatasetBackupLocationGetResponse1(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupLocationInfo[] BackupLocations) {
            this.Message = Message;
            this.BackupLocations = BackupLocations;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataGetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupMetadataGet request sends DatasetName and a required BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a plain int, so 0 is sent when it is unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// This constructor leaves DatasetName null and BackupVersion at 0.
        /// </summary>
        public SDDatasetBackupMetadataGetRequest() {
        }
        /// <summary>
        /// The two arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetBackupMetadataGetRequest(string DatasetName, int BackupVersion) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataGetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupMetadataGetResponse wrapper holds Message and then a BackupMetadata
        /// array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The field named BackupMetadata is typed as an array of the BackupMetadata class. The Set
        /// request below uses the same field name with Metadata elements instead, so the two are
        /// not interchangeable without conversion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupMetadata[] BackupMetadata;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetBackupMetadataGetResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetBackupMetadataGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupMetadata[] BackupMetadata) {
            this.Message = Message;
            this.BackupMetadata = BackupMetadata;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataSetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupMetadataSet request has four members: DatasetName, a nullable
        /// BackupVersion, a nullable BackupId and a Metadata array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is Nullable, and so is BackupId at Order 2. A request can therefore name a
        /// version, an id, both or neither. The LocationGet contracts make only the version
        /// optional.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<int> BackupVersion;
        /// <summary>
        /// BackupId is Nullable&lt;int&gt; here, while the other contracts in this file that carry
        /// BackupId use a plain int.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public System.Nullable<int> BackupId;
        /// <summary>
        /// BackupMetadata holds SDWServiceProxy.Metadata elements, the same element type
        /// SDDatasetMetadataGetResponse returns and SDDatasetMetadataSetRequest sends for a
        /// dataset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.Metadata[] BackupMetadata;
        /// <summary>
        /// The parameterless constructor leaves DatasetName, BackupVersion, BackupId and
        /// BackupMetadata all null, so both numeric members carry no value.
        /// </summary>
        public SDDatasetBackupMetadataSetRequest() {
        }
        /// <summary>
        /// For example, (name, null, 12, items) sends no version, id 12 and the given metadata
        /// array.
        /// </summary>
        public SDDatasetBackupMetadataSetRequest(string DatasetName, System.Nullable<int> BackupVersion, System.Nullable<int> BackupId, SDWServiceProxy.Metadata[] BackupMetadata) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.BackupMetadata = BackupMetadata;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataSetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupMetadataSetResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupMetadataSetResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetBackupMetadataSetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChange", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupRetentionChangeRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupRetentionChange request has five members: DatasetName, BackupVersion,
        /// BackupId, NodeNameOrId and RetentionType, at Orders 0 to 4.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a required int, 0 if unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a required int that is independent of BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// NodeNameOrId is a string placed between the ids and RetentionType.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public string NodeNameOrId;
        /// <summary>
        /// RetentionType is not Nullable here, unlike in SDDatasetSecondaryRetentionInfoGetRequest,
        /// so a value of that type is always sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=4)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// This constructor leaves both strings null and both ints at 0. RetentionType takes its
        /// type's default.
        /// </summary>
        public SDDatasetBackupRetentionChangeRequest() {
        }
        /// <summary>
        /// The five parameters follow Orders 0 to 4. The adjacent BackupVersion and BackupId int
        /// arguments can be swapped without a compile error.
        /// </summary>
        public SDDatasetBackupRetentionChangeRequest(string DatasetName, int BackupVersion, int BackupId, string NodeNameOrId, SDWServiceProxy.RetentionType RetentionType) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.NodeNameOrId = NodeNameOrId;
            this.RetentionType = RetentionType;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChangeResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupRetentionChangeResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupRetentionChangeResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupRetentionChangeResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetBackupRetentionChangeResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupSnapshotCreateRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupSnapshotCreate request has eight ordered members, Orders 0 to 7. Its
        /// order is DatasetName, BackupVersion, NodeNameOrId, SnapshotList, StandAlone,
        /// FileSystemType, VolumeManagerType and RequireConsistencyGroup.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a plain int, sent as 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// NodeNameOrId sits at Order 2 here. In SDDatasetBackupAddRequest it is at Order 3, after
        /// SnapshotList.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string NodeNameOrId;
        /// <summary>
        /// SnapshotList is an array of SnapshotLocator entries sent fourth. It may be null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] SnapshotList;
        /// <summary>
        /// StandAlone is a bool, so it is always written and is false unless it is set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=4)]
        public bool StandAlone;
        /// <summary>
        /// FileSystemType is Nullable, so the request can carry no file system type at all. The
        /// same nullable field paired with VolumeManagerType appears in the MemberAdd and
        /// MemberRemove requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=5)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        /// <summary>
        /// VolumeManagerType is a free-form string with no validation in this class. It defaults to
        /// null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=6)]
        public string VolumeManagerType;
        /// <summary>
        /// RequireConsistencyGroup is the last member. Being a bool, it is false when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=7)]
        public bool RequireConsistencyGroup;
        /// <summary>
        /// The parameterless constructor leaves StandAlone and RequireConsistencyGroup false,
        /// BackupVersion 0, and FileSystemType, the strings and the array null.
        /// </summary>
        public SDDatasetBackupSnapshotCreateRequest() {
        }
        /// <summary>
        /// The eight parameters follow the Order sequence. NodeNameOrId and VolumeManagerType are
        /// both strings, and StandAlone and RequireConsistencyGroup are both bools, so a misplaced
        /// positional argument still compiles.
        /// </summary>
        public SDDatasetBackupSnapshotCreateRequest(string DatasetName, int BackupVersion, string NodeNameOrId, SDWServiceProxy.SnapshotLocator[] SnapshotList, bool StandAlone, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType, bool RequireConsistencyGroup) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            // The array reference is stored as passed, so the caller's later edits remain visible.
            this.SnapshotList = SnapshotList;
            this.StandAlone = StandAlone;
            // A null argument here keeps FileSystemType without a value.
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
            this.RequireConsistencyGroup = RequireConsistencyGroup;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupSnapshotCreateResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupSnapshotCreateResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupSnapshotCreateResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetBackupSnapshotCreateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupStartRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupStart request carries no BackupVersion or BackupId. Its members are
        /// DatasetName, BackupDescription, RetentionType and ForPropagation. A BackupVersion int
        /// comes back in SDDatasetBackupStartResponse instead.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupDescription is a free-text string at Order 1, null by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string BackupDescription;
        /// <summary>
        /// RetentionType is non-nullable here, so some value is always sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// ForPropagation is a bool, false unless it is set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public bool ForPropagation;
        /// <summary>
        /// This constructor leaves both strings null and ForPropagation false.
        /// </summary>
        public SDDatasetBackupStartRequest() {
        }
        /// <summary>
        /// The arguments follow Orders 0 to 3. DatasetName and BackupDescription are both strings,
        /// so swapping them compiles.
        /// </summary>
        public SDDatasetBackupStartRequest(string DatasetName, string BackupDescription, SDWServiceProxy.RetentionType RetentionType, bool ForPropagation) {
            this.DatasetName = DatasetName;
            this.BackupDescription = BackupDescription;
            this.RetentionType = RetentionType;
            this.ForPropagation = ForPropagation;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupStartResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupStartResponse wrapper returns Message, then BackupVersion, then
        /// JobId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This response returns BackupVersion as a plain int, the same field name and type that
        /// requests such as BackupAdd, BackupEnd and SnapshotCreate send.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// JobId is a string with the same name and type as the single member of the JobResult and
        /// JobStatus requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string JobId;
        /// <summary>
        /// This constructor leaves Message and JobId null and BackupVersion 0.
        /// </summary>
        public SDDatasetBackupStartResponse() {
        }
        /// <summary>
        /// The three arguments map to Orders 0, 1 and 2.
        /// </summary>
        public SDDatasetBackupStartResponse(SDWServiceProxy.SDMessage Message, int BackupVersion, string JobId) {
            this.Message = Message;
            this.BackupVersion = BackupVersion;
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupStatusRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupStatus request sends DatasetName and a list of versions.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersionList is an array of Nullable&lt;int&gt;, so both the array and each element
        /// may lack a value. For example, { 3, null, 5 } is a valid three-element list whose middle
        /// entry has no number.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<int>[] BackupVersionList;
        /// <summary>
        /// This constructor leaves DatasetName and BackupVersionList null.
        /// </summary>
        public SDDatasetBackupStatusRequest() {
        }
        /// <summary>
        /// The array reference is stored directly.
        /// </summary>
        public SDDatasetBackupStatusRequest(string DatasetName, System.Nullable<int>[] BackupVersionList) {
            this.DatasetName = DatasetName;
            this.BackupVersionList = BackupVersionList;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupStatusResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupStatusResponse wrapper returns Message and then an array of
        /// TransferStatus.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupTransferStatus is a TransferStatus array. This class does not tie its length to
        /// the number of versions sent in the request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.TransferStatus[] BackupTransferStatus;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetBackupStatusResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetBackupStatusResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.TransferStatus[] BackupTransferStatus) {
            this.Message = Message;
            this.BackupTransferStatus = BackupTransferStatus;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterEnd request carries only a Tag string. Tag is the same
        /// field name and type that SDDatasetBackupVersionIterStartResponse returns.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetBackupVersionIterEndRequest() {
        }
        /// <summary>
        /// This constructor stores the given Tag.
        /// </summary>
        public SDDatasetBackupVersionIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupVersionIterEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetBackupVersionIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterNext request sends Tag at Order 0 and Maximum at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is a plain int, so it is always sent. If unset it goes out as 0, and this class
        /// does not reject negative values.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest() {
        }
        /// <summary>
        /// The two arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextRequest1 : System.IDisposable {
        /// <summary>
        /// SDDatasetBackupVersionIterNextRequest1 is a wire-identical twin of
        /// SDDatasetBackupVersionIterNextRequest, with the same wrapper, namespace, Tag at Order 0
        /// and Maximum at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum has the same type and default as in the twin, a plain int that is 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest1() {
        }
        /// <summary>
        /// This constructor has the same parameters as the twin's constructor.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest1(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterNextResponse wrapper returns Message, a BackupVersionInfo
        /// array and a Records count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupVersions may be null or of any length. Nothing here compares its length with the
        /// request's Maximum.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupVersionInfo[] BackupVersions;
        /// <summary>
        /// Records is a separate int set independently of BackupVersions. This class does not keep
        /// Records equal to BackupVersions.Length.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int Records;
        /// <summary>
        /// This constructor leaves both references null and Records 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse() {
        }
        /// <summary>
        /// The arguments map to Orders 0 to 2.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupVersionInfo[] BackupVersions, int Records) {
            this.Message = Message;
            this.BackupVersions = BackupVersions;
            this.Records = Records;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextResponse1 : System.IDisposable {
        /// <summary>
        /// SDDatasetBackupVersionIterNextResponse1 is a wire-identical twin of
        /// SDDatasetBackupVersionIterNextResponse, with the same three members in the same Orders.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupVersions has the same element type as in the twin.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupVersionInfo[] BackupVersions;
        /// <summary>
        /// Records is again an independent int that is not derived from the array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int Records;
        /// <summary>
        /// This constructor leaves both references null and Records 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse1() {
        }
        /// <summary>
        /// This constructor mirrors the twin's three-argument constructor.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse1(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupVersionInfo[] BackupVersions, int Records) {
            this.Message = Message;
            this.BackupVersions = BackupVersions;
            this.Records = Records;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterStart request sends DatasetName, BackupVersion and
        /// BackupId, with both numbers as required ints.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is also 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// This constructor leaves DatasetName null and both ints at 0.
        /// </summary>
        public SDDatasetBackupVersionIterStartRequest() {
        }
        /// <summary>
        /// BackupVersion and BackupId are adjacent ints, so a swapped positional call still
        /// compiles.
        /// </summary>
        public SDDatasetBackupVersionIterStartRequest(string DatasetName, int BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetBackupVersionIterStartResponse wrapper returns Message, MemberCount and
        /// Tag. Tag has the same name and type as the field the IterNext and IterEnd requests for
        /// backup versions carry.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is a plain int, 0 if the service omits a value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int MemberCount;
        /// <summary>
        /// Tag is a string that defaults to null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Message and Tag null and MemberCount 0.
        /// </summary>
        public SDDatasetBackupVersionIterStartResponse() {
        }
        /// <summary>
        /// The three arguments follow Orders 0 to 2.
        /// </summary>
        public SDDatasetBackupVersionIterStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetConformanceInitiateRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetConformanceInitiate request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetConformanceInitiateRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetConformanceInitiateRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetConformanceInitiateResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetConformanceInitiateResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetConformanceInitiateResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetConformanceInitiateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetCreateRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetCreate request has five string members: DatasetName, DatasetDescription,
        /// ApplicationName, ApplicationServerName and ApplicationVersion, at Orders 0 to 4.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetDescription is an optional-looking text field, but like the other strings it is
        /// simply null when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string DatasetDescription;
        /// <summary>
        /// ApplicationName is the first of three application strings, at Orders 2 to 4.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string ApplicationName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public string ApplicationServerName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=4)]
        public string ApplicationVersion;
        /// <summary>
        /// This constructor leaves all five strings null.
        /// </summary>
        public SDDatasetCreateRequest() {
        }
        /// <summary>
        /// All five parameters are strings, so any two can be swapped in a positional call without
        /// a compile error, and the values would land in the wrong elements.
        /// </summary>
        public SDDatasetCreateRequest(string DatasetName, string DatasetDescription, string ApplicationName, string ApplicationServerName, string ApplicationVersion) {
            this.DatasetName = DatasetName;
            this.DatasetDescription = DatasetDescription;
            this.ApplicationName = ApplicationName;
            this.ApplicationServerName = ApplicationServerName;
            this.ApplicationVersion = ApplicationVersion;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetCreateResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetCreateResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetCreateResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetCreateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetDeleteRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetDelete request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetDeleteRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetDeleteRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetDeleteResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetDeleteResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetDeleteResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetDeleteResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetGetInfoRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetGetInfo request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetGetInfoRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetGetInfoRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetGetInfoRequest1 : System.IDisposable {
        /// <summary>
        /// SDDatasetGetInfoRequest1 is a wire-identical twin of SDDatasetGetInfoRequest, with the
        /// same wrapper, namespace and single DatasetName member at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetGetInfoRequest1() {
        }
        /// <summary>
        /// This constructor has the same one-argument signature as the twin's constructor.
        /// </summary>
        public SDDatasetGetInfoRequest1(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetGetInfoResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetGetInfoResponse wrapper returns Message and then a single DatasetInfo
        /// object rather than an array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// DatasetInfo is one reference, null when the service sends none or when the parameterless
        /// constructor is used.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.DatasetInfo DatasetInfo;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetGetInfoResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetGetInfoResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetInfo DatasetInfo) {
            this.Message = Message;
            this.DatasetInfo = DatasetInfo;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetGetInfoResponse1 : System.IDisposable {
        /// <summary>
        /// SDDatasetGetInfoResponse1 is a wire-identical twin of SDDatasetGetInfoResponse, with
        /// Message at Order 0 and DatasetInfo at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// DatasetInfo has the same type and position as in the twin.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.DatasetInfo DatasetInfo;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetGetInfoResponse1() {
        }
        /// <summary>
        /// This constructor mirrors the twin's two-argument constructor.
        /// </summary>
        public SDDatasetGetInfoResponse1(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetInfo DatasetInfo) {
            this.Message = Message;
            this.DatasetInfo = DatasetInfo;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResult", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetJobResultRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetJobResult request carries a JobId string. JobId has the same field name and
        /// type returned by BackupStart, Restore, RestoreNewPath and TransferNow responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string JobId;
        /// <summary>
        /// This constructor leaves JobId null.
        /// </summary>
        public SDDatasetJobResultRequest() {
        }
        /// <summary>
        /// This constructor stores the JobId as given.
        /// </summary>
        public SDDatasetJobResultRequest(string JobId) {
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResultResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetJobResultResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetJobResultResponse wrapper returns Message and then one JobResult in
        /// ResultData.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// ResultData is a single JobResult reference, null by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.JobResult ResultData;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetJobResultResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetJobResultResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.JobResult ResultData) {
            this.Message = Message;
            this.ResultData = ResultData;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetJobStatusRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetJobStatus request carries a JobId string, the same shape as the JobResult
        /// request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string JobId;
        /// <summary>
        /// This constructor leaves JobId null.
        /// </summary>
        public SDDatasetJobStatusRequest() {
        }
        /// <summary>
        /// This constructor stores the JobId as given.
        /// </summary>
        public SDDatasetJobStatusRequest(string JobId) {
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetJobStatusResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetJobStatusResponse wrapper returns Message and then a nullable JobStatus.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// Status is Nullable&lt;JobStatus&gt;, so a response can carry no status value. Callers
        /// must check HasValue before reading Value, or reading Value throws
        /// InvalidOperationException.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<SDWServiceProxy.JobStatus> Status;
        /// <summary>
        /// This constructor leaves Message null and Status without a value.
        /// </summary>
        public SDDatasetJobStatusResponse() {
        }
        /// <summary>
        /// Passing null for Status keeps it empty.
        /// </summary>
        public SDDatasetJobStatusResponse(SDWServiceProxy.SDMessage Message, System.Nullable<SDWServiceProxy.JobStatus> Status) {
            this.Message = Message;
            this.Status = Status;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupEnd request carries only Tag, the same field the ListBackupStart
        /// response returns.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetListBackupEndRequest() {
        }
        /// <summary>
        /// This constructor stores Tag as given.
        /// </summary>
        public SDDatasetListBackupEndRequest(string Tag) {
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetListBackupEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetListBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupNextRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupNext request sends Tag and Maximum. Maximum is a plain int, 0
        /// when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is always written, and this class applies no range check to it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetListBackupNextRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetListBackupNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupNextResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupNextResponse wrapper returns Message, a BackupInfo array and a
        /// Records count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The field named BackupInfo holds an array of the BackupInfo type. The name is reused for
        /// both the field and its element type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.BackupInfo[] BackupInfo;
        /// <summary>
        /// Records is set independently of BackupInfo.Length, and nothing here keeps the two equal.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int Records;
        /// <summary>
        /// This constructor leaves both references null and Records 0.
        /// </summary>
        public SDDatasetListBackupNextResponse() {
        }
        /// <summary>
        /// The three arguments follow Orders 0 to 2.
        /// </summary>
        public SDDatasetListBackupNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupInfo[] BackupInfo, int Records) {
            this.Message = Message;
            this.BackupInfo = BackupInfo;
            this.Records = Records;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupStartRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupStart request sends DatasetName and a BackupId, with no
        /// BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupId is a plain int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupId;
        /// <summary>
        /// This constructor leaves DatasetName null and BackupId 0.
        /// </summary>
        public SDDatasetListBackupStartRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetListBackupStartRequest(string DatasetName, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupId = BackupId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetListBackupStartResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetListBackupStartResponse wrapper returns Message, MemberCount and Tag, the
        /// same three-member shape as the BackupVersionIterStart and MemberIterStart responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is a plain int, 0 by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int MemberCount;
        /// <summary>
        /// Tag is a string, null by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Message and Tag null and MemberCount 0.
        /// </summary>
        public SDDatasetListBackupStartResponse() {
        }
        /// <summary>
        /// The arguments follow Orders 0 to 2.
        /// </summary>
        public SDDatasetListBackupStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAdd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberAddRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberAdd request sends DatasetName, an SDStorageResource array, a nullable
        /// FileSystemType and VolumeManagerType, at Orders 0 to 3.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetAccessPoints uses SDStorageResource elements, the same element type
        /// AccessPointList uses in the VSSBackupEnd and VSSBackupPrepare requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.SDStorageResource[] DatasetAccessPoints;
        /// <summary>
        /// FileSystemType is Nullable, so a member can be added with no file system type supplied.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        /// <summary>
        /// VolumeManagerType is a free string, null when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public string VolumeManagerType;
        /// <summary>
        /// This constructor leaves every field null, including FileSystemType, which then has no
        /// value.
        /// </summary>
        public SDDatasetMemberAddRequest() {
        }
        /// <summary>
        /// The arguments follow Orders 0 to 3. The two strings sit at opposite ends, so they are
        /// harder to swap by mistake.
        /// </summary>
        public SDDatasetMemberAddRequest(string DatasetName, SDWServiceProxy.SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            // The array reference is kept as passed, so the elements are not duplicated.
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberAddResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberAddResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberAddResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetMemberAddResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetMemberAddResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterEnd request carries only Tag, the field name returned by
        /// SDDatasetMemberIterStartResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetMemberIterEndRequest() {
        }
        /// <summary>
        /// This constructor stores Tag as given.
        /// </summary>
        public SDDatasetMemberIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetMemberIterEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetMemberIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterNext request sends Tag and Maximum, with Maximum a plain int that
        /// is 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is always written, and this class does not bound it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetMemberIterNextRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetMemberIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterNextResponse wrapper returns Message and a DatasetMemberInfo
        /// array. Unlike the BackupVersion and ListBackup next responses, it has no Records field,
        /// so MemberInfo.Length is the only count it carries.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberInfo may be null, and callers reading its Length must handle that.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.DatasetMemberInfo[] MemberInfo;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetMemberIterNextResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetMemberIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetMemberInfo[] MemberInfo) {
            this.Message = Message;
            this.MemberInfo = MemberInfo;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterStart request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetMemberIterStartRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetMemberIterStartRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberIterStartResponse wrapper returns Message, MemberCount and Tag at
        /// Orders 0 to 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is a plain int, 0 by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int MemberCount;
        /// <summary>
        /// Tag is the string the MemberIterNext and MemberIterEnd requests also carry.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Message and Tag null and MemberCount 0.
        /// </summary>
        public SDDatasetMemberIterStartResponse() {
        }
        /// <summary>
        /// The arguments follow Orders 0 to 2.
        /// </summary>
        public SDDatasetMemberIterStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemove", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberRemove request has the same member names, types and Orders as
        /// SDDatasetMemberAddRequest. Only the WrapperName differs, and that alone tells the two
        /// operations apart in the XML.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetAccessPoints is an SDStorageResource array, as in the add request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.SDStorageResource[] DatasetAccessPoints;
        /// <summary>
        /// FileSystemType is Nullable here as well, so it may carry no value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        /// <summary>
        /// VolumeManagerType is a free string, null when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public string VolumeManagerType;
        /// <summary>
        /// This constructor leaves every field null.
        /// </summary>
        public SDDatasetMemberRemoveRequest() {
        }
        /// <summary>
        /// This constructor has the same parameter list as the add request's constructor.
        /// </summary>
        public SDDatasetMemberRemoveRequest(string DatasetName, SDWServiceProxy.SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemoveResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMemberRemoveResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetMemberRemoveResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetMemberRemoveResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMetadataGetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMetadataGet request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetMetadataGetRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetMetadataGetRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMetadataGetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMetadataGetResponse wrapper returns Message and then a Metadata array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// DatasetMetadata is a Metadata array, the same element type SDDatasetMetadataSetRequest
        /// sends. Entries read here can be placed directly into a set request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.Metadata[] DatasetMetadata;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetMetadataGetResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetMetadataGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.Metadata[] DatasetMetadata) {
            this.Message = Message;
            this.DatasetMetadata = DatasetMetadata;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMetadataSetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetMetadataSet request sends DatasetName at Order 0 and a Metadata array at
        /// Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetMetadata may be null or empty, and this class does not distinguish between them.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.Metadata[] DatasetMetadata;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetMetadataSetRequest() {
        }
        /// <summary>
        /// The array reference is stored as passed, so the elements are not duplicated.
        /// </summary>
        public SDDatasetMetadataSetRequest(string DatasetName, SDWServiceProxy.Metadata[] DatasetMetadata) {
            this.DatasetName = DatasetName;
            this.DatasetMetadata = DatasetMetadata;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetMetadataSetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetMetadataSetResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetMetadataSetResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetMetadataSetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetPolicyIterEnd request carries only Tag, the field name returned by
        /// SDDatasetPolicyIterStartResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetPolicyIterEndRequest() {
        }
        /// <summary>
        /// This constructor stores Tag as given.
        /// </summary>
        public SDDatasetPolicyIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetPolicyIterEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetPolicyIterEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetPolicyIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetPolicyIterNext request sends Tag and Maximum, with Maximum 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is a plain int that is always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetPolicyIterNextRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetPolicyIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextRequest1 : System.IDisposable {
        /// <summary>
        /// SDDatasetPolicyIterNextRequest1 is a wire-identical twin of
        /// SDDatasetPolicyIterNextRequest, with the same wrapper, Tag at Order 0 and Maximum at
        /// Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum has the same int type and default as in the twin.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int Maximum;
        /// <summary>
        /// This constructor leaves Tag null and Maximum 0.
        /// </summary>
        public SDDatasetPolicyIterNextRequest1() {
        }
        /// <summary>
        /// This constructor mirrors the twin's two-argument constructor.
        /// </summary>
        public SDDatasetPolicyIterNextRequest1(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetPolicyIterNextResponse wrapper returns Message and a DatasetPolicyInfo
        /// array, with no separate Records count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyInfoList may be null, and its Length is the only count the response carries.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetPolicyIterNextResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetPolicyIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList) {
            this.Message = Message;
            this.PolicyInfoList = PolicyInfoList;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextResponse1 : System.IDisposable {
        /// <summary>
        /// SDDatasetPolicyIterNextResponse1 is a wire-identical twin of
        /// SDDatasetPolicyIterNextResponse, with the same two members and Orders.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyInfoList has the same element type as in the twin.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetPolicyIterNextResponse1() {
        }
        /// <summary>
        /// This constructor mirrors the twin's constructor.
        /// </summary>
        public SDDatasetPolicyIterNextResponse1(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList) {
            this.Message = Message;
            this.PolicyInfoList = PolicyInfoList;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterStartRequest : System.IDisposable {
        /// <summary>
        /// SDDatasetPolicyIterStartRequest declares no body members, so its message is an empty
        /// SDDatasetPolicyIterStart wrapper element. This parameterless constructor is its only
        /// constructor.
        /// </summary>
        public SDDatasetPolicyIterStartRequest() {
        }
        /// <summary>
        /// This Dispose is empty, as there are no fields to touch.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetPolicyIterStartResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetPolicyIterStartResponse wrapper returns Message, PolicyCount and Tag. Its
        /// count field is named PolicyCount, while the other iteration start responses here use
        /// MemberCount.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyCount is a plain int, 0 by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int PolicyCount;
        /// <summary>
        /// Tag is the string carried by the PolicyIterNext and PolicyIterEnd requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Message and Tag null and PolicyCount 0.
        /// </summary>
        public SDDatasetPolicyIterStartResponse() {
        }
        /// <summary>
        /// The arguments follow Orders 0 to 2.
        /// </summary>
        public SDDatasetPolicyIterStartResponse(SDWServiceProxy.SDMessage Message, int PolicyCount, string Tag) {
            this.Message = Message;
            this.PolicyCount = PolicyCount;
            this.Tag = Tag;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtect request sends DatasetName and a bool Protect.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// Protect is a bool, so it is always written. An instance left at defaults sends false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public bool Protect;
        /// <summary>
        /// This constructor leaves DatasetName null and Protect false.
        /// </summary>
        public SDDatasetProtectRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetProtectRequest(string DatasetName, bool Protect) {
            this.DatasetName = DatasetName;
            this.Protect = Protect;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtectResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetProtectResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetProtectResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicyGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicyGetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtectionPolicyGet request carries DatasetName only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetProtectionPolicyGetRequest() {
        }
        /// <summary>
        /// This constructor stores the name as given.
        /// </summary>
        public SDDatasetProtectionPolicyGetRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicyGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicyGetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtectionPolicyGetResponse wrapper returns Message and a PolicyName
        /// string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyName is a plain string, the same name and type SDDatasetProtectionPolicySetRequest
        /// sends.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string PolicyName;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetProtectionPolicyGetResponse() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetProtectionPolicyGetResponse(SDWServiceProxy.SDMessage Message, string PolicyName) {
            this.Message = Message;
            this.PolicyName = PolicyName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicySetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtectionPolicySet request sends DatasetName and PolicyName, both strings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// PolicyName is null when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string PolicyName;
        /// <summary>
        /// This constructor leaves both strings null.
        /// </summary>
        public SDDatasetProtectionPolicySetRequest() {
        }
        /// <summary>
        /// Both parameters are strings, so a swapped positional call compiles and sends each value
        /// in the other's element.
        /// </summary>
        public SDDatasetProtectionPolicySetRequest(string DatasetName, string PolicyName) {
            this.DatasetName = DatasetName;
            this.PolicyName = PolicyName;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicySetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetProtectionPolicySetResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetProtectionPolicySetResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetProtectionPolicySetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPath", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathRequest1 : System.IDisposable {
        /// <summary>
        /// The wire element is SDDatasetRestoreNewPath, although the class carries a 1 suffix. Its
        /// members are DatasetName, BackupVersion, BackupId and a RestoreNewPathParam array, at
        /// Orders 0 to 3.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a required int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a required int that is independent of BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// RestoreNewPathParams is an array of RestoreNewPathParam that may be null. This class
        /// sets no length rule.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.RestoreNewPathParam[] RestoreNewPathParams;
        /// <summary>
        /// This constructor leaves DatasetName and the array null and both ints 0.
        /// </summary>
        public SDDatasetRestoreNewPathRequest1() {
        }
        /// <summary>
        /// BackupVersion and BackupId are adjacent ints, so swapping them compiles.
        /// </summary>
        public SDDatasetRestoreNewPathRequest1(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.RestoreNewPathParam[] RestoreNewPathParams) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.RestoreNewPathParams = RestoreNewPathParams;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPathResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathResponse1 : System.IDisposable {
        /// <summary>
        /// The SDDatasetRestoreNewPathResponse wrapper returns Message and a JobId string. It has
        /// the same shape as SDDatasetRestoreResponse and SDDatasetTransferNowResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId has the same name and type as the member the JobResult and JobStatus requests
        /// send.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetRestoreNewPathResponse1() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetRestoreNewPathResponse1(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestore", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetRestoreRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetRestore request has five members: DatasetName, BackupVersion, BackupId,
        /// PrimarySnapshots and AccessPoints. Its first four mirror Orders 0 to 3 of
        /// SDDatasetBackupConnectRequest1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a plain int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a plain int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public int BackupId;
        /// <summary>
        /// PrimarySnapshots is a SnapshotLocator array, as in the BackupConnect request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] PrimarySnapshots;
        /// <summary>
        /// AccessPoints uses AccessPointSpecification elements. The MemberAdd and VSS contracts
        /// here use SDStorageResource for their access point arrays instead.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=4)]
        public SDWServiceProxy.AccessPointSpecification[] AccessPoints;
        /// <summary>
        /// This constructor leaves the string and both arrays null and both ints 0.
        /// </summary>
        public SDDatasetRestoreRequest() {
        }
        /// <summary>
        /// The five parameters follow Orders 0 to 4.
        /// </summary>
        public SDDatasetRestoreRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.AccessPointSpecification[] AccessPoints) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.PrimarySnapshots = PrimarySnapshots;
            this.AccessPoints = AccessPoints;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetRestoreResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetRestoreResponse wrapper returns Message and a JobId string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId is null by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetRestoreResponse() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetRestoreResponse(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetSecondaryRetentionInfoGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetSecondaryRetentionInfoGetRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetSecondaryRetentionInfoGet request sends DatasetName and an optional
        /// RetentionType.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// RetentionType is Nullable here, so the request may carry no retention type. BackupStart,
        /// RetentionChange and TransferNow make it required.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public System.Nullable<SDWServiceProxy.RetentionType> RetentionType;
        /// <summary>
        /// This constructor leaves DatasetName null and RetentionType without a value.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetRequest() {
        }
        /// <summary>
        /// Passing null as the second argument leaves RetentionType empty.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetRequest(string DatasetName, System.Nullable<SDWServiceProxy.RetentionType> RetentionType) {
            this.DatasetName = DatasetName;
            this.RetentionType = RetentionType;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetSecondaryRetentionInfoGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetSecondaryRetentionInfoGetResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetSecondaryRetentionInfoGetResponse wrapper returns Message and a
        /// RetentionInfo array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// RetentionInfo may be null or any length, and this class does not compare it with the
        /// requested type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.RetentionInfo[] RetentionInfo;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetResponse() {
        }
        /// <summary>
        /// Both references are stored directly.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.RetentionInfo[] RetentionInfo) {
            this.Message = Message;
            this.RetentionInfo = RetentionInfo;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNow", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetTransferNowRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetTransferNow request sends DatasetName and a required RetentionType.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// RetentionType is non-nullable, so a value is always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// This constructor leaves DatasetName null, and RetentionType takes its type's default.
        /// </summary>
        public SDDatasetTransferNowRequest() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetTransferNowRequest(string DatasetName, SDWServiceProxy.RetentionType RetentionType) {
            this.DatasetName = DatasetName;
            this.RetentionType = RetentionType;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNowResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetTransferNowResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetTransferNowResponse wrapper returns Message and a JobId string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId is null by default.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both fields null.
        /// </summary>
        public SDDatasetTransferNowResponse() {
        }
        /// <summary>
        /// The arguments map to Orders 0 and 1.
        /// </summary>
        public SDDatasetTransferNowResponse(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetVSSBackupEndRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetVSSBackupEnd request sends DatasetName, BackupVersion and an
        /// SDStorageResource array at Orders 0 to 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a required int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// AccessPointList uses the same element type as DatasetAccessPoints in the member add and
        /// remove requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public SDWServiceProxy.SDStorageResource[] AccessPointList;
        /// <summary>
        /// This constructor leaves DatasetName and AccessPointList null and BackupVersion 0.
        /// </summary>
        public SDDatasetVSSBackupEndRequest() {
        }
        /// <summary>
        /// The array reference is stored as passed.
        /// </summary>
        public SDDatasetVSSBackupEndRequest(string DatasetName, int BackupVersion, SDWServiceProxy.SDStorageResource[] AccessPointList) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.AccessPointList = AccessPointList;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetVSSBackupEndResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetVSSBackupEndResponse wrapper contains Message only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetVSSBackupEndResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetVSSBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepare", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareRequest : System.IDisposable {
        /// <summary>
        /// The SDDatasetVSSBackupPrepare request adds NodeNameOrId at Order 2 before
        /// AccessPointList at Order 3. Apart from that, it matches SDDatasetVSSBackupEndRequest,
        /// whose AccessPointList sits at Order 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a required int, 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// NodeNameOrId is a string, null when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=2)]
        public string NodeNameOrId;
        /// <summary>
        /// AccessPointList is an SDStorageResource array sent last.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=3)]
        public SDWServiceProxy.SDStorageResource[] AccessPointList;
        /// <summary>
        /// This constructor leaves both strings and the array null and BackupVersion 0.
        /// </summary>
        public SDDatasetVSSBackupPrepareRequest() {
        }
        /// <summary>
        /// The four parameters follow Orders 0 to 3, and the array reference is kept as passed.
        /// </summary>
        public SDDatasetVSSBackupPrepareRequest(string DatasetName, int BackupVersion, string NodeNameOrId, SDWServiceProxy.SDStorageResource[] AccessPointList) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            this.AccessPointList = AccessPointList;
        }
        /// <summary>
        /// This Dispose is empty.
        /// </summary>
        public void Dispose() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepareResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareResponse : System.IDisposable {
        /// <summary>
        /// The SDDatasetVSSBackupPrepareResponse wrapper contains Message only, at Order 0 like
        /// every response in this file.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetVSSBackupPrepareResponse() {
        }
        /// <summary>
        /// This constructor stores Message as given.
        /// </summary>
        public SDDatasetVSSBackupPrepareResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
        /// <summary>
        /// This Dispose is empty and releases nothing.
        /// </summary>
        public void Dispose() {
        }
    }
}
