// Message contracts of the SDWServiceProxy operations, written from the contracts and callers that use them.
namespace SDWServiceProxy {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupConnectRequest {
        /// <summary>
        /// Each body member carries an Order value, and WCF writes the members inside the
        /// SDDatasetBackupConnect wrapper element in ascending Order. Renumbering, inserting or
        /// removing a member therefore changes the XML the service receives. Each member's
        /// Namespace must stay equal to the wrapper namespace declared on the class.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a plain int, so it is always serialized. When a caller builds the
        /// request with the parameterless constructor and never sets it, the service receives 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId travels next to BackupVersion. In this request both are non-nullable. The
        /// location-get and metadata-set requests instead let the version, or both values, be null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// PrimarySnapshots is passed through unchanged. Nothing here turns a null array into an
        /// empty one, so whatever the caller assigns is what gets serialized.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] PrimarySnapshots;
        /// <summary>
        /// StorageResourceMappings has the same element type as ConnectedStorageResources in the
        /// response. A mapping array can therefore be read back and reused without any conversion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=4)]
        public SDWServiceProxy.StorageResourceMapping[] StorageResourceMappings;
        /// <summary>
        /// PrefixForVolumeCloneName is the last element of the wrapper, at Order 5. A member added
        /// after it needs Order 6 or higher to keep the existing layout.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=5)]
        public string PrefixForVolumeCloneName;
        /// <summary>
        /// The parameterless constructor leaves every field at its default: null for the strings
        /// and arrays, 0 for the two ints. This lets a caller fill only the members it needs, one
        /// by one.
        /// </summary>
        public SDDatasetBackupConnectRequest() {
        }
        /// <summary>
        /// The parameters come in the same sequence as the Order values 0 to 5. Because of that,
        /// the argument list reads in the same order as the serialized body.
        /// </summary>
        public SDDatasetBackupConnectRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.StorageResourceMapping[] StorageResourceMappings, string PrefixForVolumeCloneName) {
            // Each parameter has exactly the same name as the field it fills, so `this.` is
            // required. Without it, the assignment would copy the parameter onto itself and leave
            // the field at its default.
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            // The array reference is stored as given, so the request and the caller share one
            // array instance. Later changes to that array through the caller's variable show up in
            // this request.
            this.PrimarySnapshots = PrimarySnapshots;
            this.StorageResourceMappings = StorageResourceMappings;
            this.PrefixForVolumeCloneName = PrefixForVolumeCloneName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupConnectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupConnectResponse {
        /// <summary>
        /// This SDMessage is at Order 0, as in every response for the Dataset operations here. A
        /// caller can read Message first, before any payload members.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// ConnectedStorageResources follows Message at Order 1. It is a reference field, so a
        /// response that lacks the element leaves it null, and readers should check for null before
        /// enumerating.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.StorageResourceMapping[] ConnectedStorageResources;
        /// <summary>
        /// The empty constructor creates a response with Message and ConnectedStorageResources both
        /// null, for code that sets them afterwards.
        /// </summary>
        public SDDatasetBackupConnectResponse() {
        }
        /// <summary>
        /// This constructor builds a filled response, with arguments in body order. It is useful
        /// where a response has to be made in code rather than read from a message.
        /// </summary>
        public SDDatasetBackupConnectResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.StorageResourceMapping[] ConnectedStorageResources) {
            this.Message = Message;
            this.ConnectedStorageResources = ConnectedStorageResources;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupDeleteRequest {
        /// <summary>
        /// The delete request opens with the same three members as the connect request, in the same
        /// positions: DatasetName, BackupVersion and BackupId at Orders 0 to 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// As an int, BackupVersion is always present in the delete message, and it is 0 when left
        /// unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is likewise non-nullable here, so this request always names both a version and
        /// an id.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// The type of WhatToDelete is nested under SDDataset_10 rather than declared directly in
        /// the namespace. Its fully qualified name has to stay in this form wherever it is
        /// referenced.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.SDDataset_10.WhatToDelete WhatToDelete;
        /// <summary>
        /// The default constructor leaves DatasetName null, both ints at 0, and WhatToDelete at its
        /// enum default.
        /// </summary>
        public SDDatasetBackupDeleteRequest() {
        }
        /// <summary>
        /// The constructor arguments follow Order 0 to 3.
        /// </summary>
        public SDDatasetBackupDeleteRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SDDataset_10.WhatToDelete WhatToDelete) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            // WhatToDelete is the last body element and is copied as a value.
            this.WhatToDelete = WhatToDelete;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupDeleteResponse {
        /// <summary>
        /// The delete response holds only the SDMessage. The outcome of the call has to be read
        /// from Message alone.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupDeleteResponse() {
        }
        /// <summary>
        /// This constructor wraps a given SDMessage as the single body member.
        /// </summary>
        public SDDatasetBackupDeleteResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupEndRequest {
        /// <summary>
        /// The backup-end request carries just DatasetName and BackupVersion. No BackupId is
        /// included, unlike the connect and delete requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a non-nullable int at Order 1, and it defaults to 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// The parameterless form leaves DatasetName null and BackupVersion at 0.
        /// </summary>
        public SDDatasetBackupEndRequest() {
        }
        /// <summary>
        /// Both constructor arguments are stored directly, with no checks.
        /// </summary>
        public SDDatasetBackupEndRequest(string DatasetName, int BackupVersion) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupEndResponse {
        /// <summary>
        /// The only body member of the end response is the SDMessage at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates the response with a null Message.
        /// </summary>
        public SDDatasetBackupEndResponse() {
        }
        /// <summary>
        /// This constructor sets the single Message member.
        /// </summary>
        public SDDatasetBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetRequest {
        /// <summary>
        /// In the location-get request, DatasetName is at Order 0, ahead of the nullable version
        /// and the non-nullable id.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is Nullable&lt;int&gt; here, so a caller can leave it null instead of
        /// sending 0. The message can then carry an absent version while still carrying a BackupId.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public System.Nullable<int> BackupVersion;
        /// <summary>
        /// BackupId stays a plain int, so it is always serialized, even when BackupVersion is null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// With the default constructor, BackupVersion starts as null, not 0, because its type is
        /// nullable, while BackupId starts at 0.
        /// </summary>
        public SDDatasetBackupLocationGetRequest() {
        }
        /// <summary>
        /// The constructor accepts a null BackupVersion as-is. Passing an int converts it
        /// implicitly to Nullable&lt;int&gt;.
        /// </summary>
        public SDDatasetBackupLocationGetRequest(string DatasetName, System.Nullable<int> BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            // A caller reading this field back must check HasValue before using Value. Reading
            // Value while it is null throws InvalidOperationException.
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupLocationGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupLocationGetResponse {
        /// <summary>
        /// Message comes first, then the array of BackupLocationInfo.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupLocations is an array, so a reply can hold zero, one or many locations, or be null
        /// when the element is missing. Readers should allow for all of these.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.BackupLocationInfo[] BackupLocations;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetBackupLocationGetResponse() {
        }
        /// <summary>
        /// The constructor stores the given message and location array without copying the array.
        /// </summary>
        public SDDatasetBackupLocationGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupLocationInfo[] BackupLocations) {
            this.Message = Message;
            this.BackupLocations = BackupLocations;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataGetRequest {
        /// <summary>
        /// The metadata-get request identifies a backup by DatasetName and BackupVersion only.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This BackupVersion is a non-nullable int, unlike the nullable one in the matching
        /// metadata-set request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// The default constructor leaves the name null and the version at 0.
        /// </summary>
        public SDDatasetBackupMetadataGetRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetBackupMetadataGetRequest(string DatasetName, int BackupVersion) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataGetResponse {
        /// <summary>
        /// The response opens with the usual SDMessage at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The field BackupMetadata shares its name with its element type,
        /// SDWServiceProxy.BackupMetadata. The fully qualified type name keeps the two apart in the
        /// declaration.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.BackupMetadata[] BackupMetadata;
        /// <summary>
        /// With this constructor, both members start null.
        /// </summary>
        public SDDatasetBackupMetadataGetResponse() {
        }
        /// <summary>
        /// The parameter BackupMetadata shadows both the field and the type name.
        /// `this.BackupMetadata` on the next line refers to the field.
        /// </summary>
        public SDDatasetBackupMetadataGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupMetadata[] BackupMetadata) {
            this.Message = Message;
            // The array reference is stored as passed.
            this.BackupMetadata = BackupMetadata;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataSetRequest {
        /// <summary>
        /// The metadata-set request is the one request here where both BackupVersion and BackupId
        /// are nullable.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion may be null. Any int assigned converts implicitly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public System.Nullable<int> BackupVersion;
        /// <summary>
        /// BackupId is also Nullable&lt;int&gt;, so either or both identifiers can be left out of
        /// the message by keeping them null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public System.Nullable<int> BackupId;
        /// <summary>
        /// The field is named BackupMetadata, but its element type is Metadata, the same type the
        /// dataset-level metadata messages use. It is not the BackupMetadata type returned by the
        /// metadata-get response, so values read from that response cannot be assigned here without
        /// conversion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.Metadata[] BackupMetadata;
        /// <summary>
        /// The default constructor leaves both nullable ids null and both references null.
        /// </summary>
        public SDDatasetBackupMetadataSetRequest() {
        }
        /// <summary>
        /// The constructor takes the two nullable ids in Order 1 and 2 positions, between the name
        /// and the metadata array.
        /// </summary>
        public SDDatasetBackupMetadataSetRequest(string DatasetName, System.Nullable<int> BackupVersion, System.Nullable<int> BackupId, SDWServiceProxy.Metadata[] BackupMetadata) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            // The Metadata array is kept by reference.
            this.BackupMetadata = BackupMetadata;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupMetadataSetResponse {
        /// <summary>
        /// The metadata-set response returns only an SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupMetadataSetResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetBackupMetadataSetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChange", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupRetentionChangeRequest {
        /// <summary>
        /// The retention-change request names a backup with DatasetName, BackupVersion and
        /// BackupId, then adds a node and a retention type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a non-nullable int, so it is always sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a non-nullable int, so it is always sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// NodeNameOrId is one string field at Order 3. Whatever text the caller puts in it is sent
        /// unchanged.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public string NodeNameOrId;
        /// <summary>
        /// RetentionType is a non-nullable enum here, so it is always serialized; an unset field
        /// sends the enum's default value. The secondary-retention-info request declares the same
        /// type as nullable instead.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=4)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// The default constructor leaves the strings null, the ints at 0, and RetentionType at its
        /// default.
        /// </summary>
        public SDDatasetBackupRetentionChangeRequest() {
        }
        /// <summary>
        /// The five arguments map one-to-one onto Orders 0 to 4.
        /// </summary>
        public SDDatasetBackupRetentionChangeRequest(string DatasetName, int BackupVersion, int BackupId, string NodeNameOrId, SDWServiceProxy.RetentionType RetentionType) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.NodeNameOrId = NodeNameOrId;
            // The enum value is copied into the field.
            this.RetentionType = RetentionType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupRetentionChangeResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupRetentionChangeResponse {
        /// <summary>
        /// The retention-change response contains only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetBackupRetentionChangeResponse() {
        }
        /// <summary>
        /// This constructor fills the one body member.
        /// </summary>
        public SDDatasetBackupRetentionChangeResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupSnapshotCreateRequest {
        /// <summary>
        /// With eight body members at Orders 0 to 7, the snapshot-create request is the widest
        /// request in this set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is an int at Order 1, with no BackupId beside it in this request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// NodeNameOrId sits at Order 2 here, earlier than in the retention-change and VSS prepare
        /// requests, where it is at Order 3 and Order 2 respectively.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string NodeNameOrId;
        /// <summary>
        /// SnapshotList uses the same SnapshotLocator element type as PrimarySnapshots in the
        /// connect and restore requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] SnapshotList;
        /// <summary>
        /// StandAlone is a bool, so it is always sent, and it is false unless set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=4)]
        public bool StandAlone;
        /// <summary>
        /// FileSystemType is a nullable enum, so the caller may leave it null. A non-null value
        /// sends one of the FileSystemType members.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=5)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        /// <summary>
        /// VolumeManagerType is a free string rather than an enum, so any text is accepted at this
        /// layer.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=6)]
        public string VolumeManagerType;
        /// <summary>
        /// RequireConsistencyGroup is the last element, at Order 7. Like StandAlone, it defaults to
        /// false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=7)]
        public bool RequireConsistencyGroup;
        /// <summary>
        /// The default constructor leaves both bools false and FileSystemType null.
        /// </summary>
        public SDDatasetBackupSnapshotCreateRequest() {
        }
        /// <summary>
        /// The argument order mirrors Orders 0 to 7 exactly. Reordering the parameters would not
        /// change the wire layout, but would silently swap same-typed arguments, such as the two
        /// bools or the two strings, at existing call sites.
        /// </summary>
        public SDDatasetBackupSnapshotCreateRequest(string DatasetName, int BackupVersion, string NodeNameOrId, SDWServiceProxy.SnapshotLocator[] SnapshotList, bool StandAlone, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType, bool RequireConsistencyGroup) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            this.SnapshotList = SnapshotList;
            this.StandAlone = StandAlone;
            // The nullable enum is stored as-is, including null.
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
            this.RequireConsistencyGroup = RequireConsistencyGroup;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupSnapshotCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupSnapshotCreateResponse {
        /// <summary>
        /// The snapshot-create response carries only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates a response with a null Message.
        /// </summary>
        public SDDatasetBackupSnapshotCreateResponse() {
        }
        /// <summary>
        /// This constructor wraps the given message.
        /// </summary>
        public SDDatasetBackupSnapshotCreateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupStartRequest {
        /// <summary>
        /// The backup-start request takes a dataset name, a description, a retention type and a
        /// flag. It carries no version, because the response returns one.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupDescription is sent as given; null is allowed by the type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string BackupDescription;
        /// <summary>
        /// RetentionType is a non-nullable enum, so it is always present in this request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// ForPropagation is a bool at the last position and defaults to false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public bool ForPropagation;
        /// <summary>
        /// The default constructor leaves the strings null, the enum at its default, and the flag
        /// false.
        /// </summary>
        public SDDatasetBackupStartRequest() {
        }
        /// <summary>
        /// The constructor arguments follow Orders 0 to 3.
        /// </summary>
        public SDDatasetBackupStartRequest(string DatasetName, string BackupDescription, SDWServiceProxy.RetentionType RetentionType, bool ForPropagation) {
            this.DatasetName = DatasetName;
            this.BackupDescription = BackupDescription;
            this.RetentionType = RetentionType;
            this.ForPropagation = ForPropagation;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupStartResponse {
        /// <summary>
        /// Message at Order 0 is followed by two payload members.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The int BackupVersion is returned by this start call. It has the same type as the
        /// BackupVersion member taken by the snapshot-create, end and VSS requests, so the value
        /// can be placed in those requests directly.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// JobId is a string, with the same type as the JobId member that the job-status and
        /// job-result requests take.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string JobId;
        /// <summary>
        /// This constructor leaves JobId null and BackupVersion at 0.
        /// </summary>
        public SDDatasetBackupStartResponse() {
        }
        /// <summary>
        /// The constructor sets all three members in body order.
        /// </summary>
        public SDDatasetBackupStartResponse(SDWServiceProxy.SDMessage Message, int BackupVersion, string JobId) {
            this.Message = Message;
            this.BackupVersion = BackupVersion;
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupStatusRequest {
        /// <summary>
        /// The backup-status request takes a dataset name and a list of versions.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersionList is an array of Nullable&lt;int&gt;. The array itself can be null, and
        /// so can each entry, independently.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public System.Nullable<int>[] BackupVersionList;
        /// <summary>
        /// The default constructor leaves both members null.
        /// </summary>
        public SDDatasetBackupStatusRequest() {
        }
        /// <summary>
        /// The array is stored by reference, with no copy.
        /// </summary>
        public SDDatasetBackupStatusRequest(string DatasetName, System.Nullable<int>[] BackupVersionList) {
            this.DatasetName = DatasetName;
            this.BackupVersionList = BackupVersionList;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupStatusResponse {
        /// <summary>
        /// Message comes first, followed by the status array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupTransferStatus is an array of TransferStatus. Nothing in this class ties its
        /// length or order to the BackupVersionList that was sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.TransferStatus[] BackupTransferStatus;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetBackupStatusResponse() {
        }
        /// <summary>
        /// The constructor stores both values as given.
        /// </summary>
        public SDDatasetBackupStatusResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.TransferStatus[] BackupTransferStatus) {
            this.Message = Message;
            this.BackupTransferStatus = BackupTransferStatus;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterEndRequest {
        /// <summary>
        /// The version iteration end request carries only Tag. Tag has the same type and name as
        /// the Tag returned by the version iteration start response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// The default constructor leaves Tag null.
        /// </summary>
        public SDDatasetBackupVersionIterEndRequest() {
        }
        /// <summary>
        /// The constructor sets Tag.
        /// </summary>
        public SDDatasetBackupVersionIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterEndResponse {
        /// <summary>
        /// The end response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetBackupVersionIterEndResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetBackupVersionIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextRequest {
        /// <summary>
        /// Tag comes first in the version iteration next request, at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is an int at Order 1, so it is always sent. A request built with the default
        /// constructor sends 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        /// <summary>
        /// The default constructor leaves Tag null and Maximum at 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest() {
        }
        /// <summary>
        /// The constructor sets Tag, then Maximum, in body order.
        /// </summary>
        public SDDatasetBackupVersionIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterNextResponse {
        /// <summary>
        /// The next response has three members: Message, the items, and a count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// BackupVersions holds the BackupVersionInfo items in this reply; the array may be empty
        /// or null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.BackupVersionInfo[] BackupVersions;
        /// <summary>
        /// Records is a separate int beside the array. The code keeps no link between it and
        /// BackupVersions.Length, so a caller chooses which one to rely on.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int Records;
        /// <summary>
        /// With this constructor, BackupVersions is null and Records is 0.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse() {
        }
        /// <summary>
        /// The constructor stores the array and the count exactly as passed.
        /// </summary>
        public SDDatasetBackupVersionIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupVersionInfo[] BackupVersions, int Records) {
            this.Message = Message;
            this.BackupVersions = BackupVersions;
            this.Records = Records;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartRequest {
        /// <summary>
        /// The version iteration start request takes DatasetName, BackupVersion and BackupId, all
        /// three non-nullable except the string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is an int, so it is always present.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is an int, so it is always present.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// The default constructor leaves the name null and both ints at 0.
        /// </summary>
        public SDDatasetBackupVersionIterStartRequest() {
        }
        /// <summary>
        /// The constructor follows Orders 0 to 2.
        /// </summary>
        public SDDatasetBackupVersionIterStartRequest(string DatasetName, int BackupVersion, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetBackupVersionIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetBackupVersionIterStartResponse {
        /// <summary>
        /// The start response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is an int, returned together with the Tag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int MemberCount;
        /// <summary>
        /// The Tag string here has the same name and type as the Tag taken by the next and end
        /// requests of the same iteration, which is how the three message pairs line up.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null and MemberCount at 0.
        /// </summary>
        public SDDatasetBackupVersionIterStartResponse() {
        }
        /// <summary>
        /// The constructor sets Message, MemberCount and Tag in body order.
        /// </summary>
        public SDDatasetBackupVersionIterStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetConformanceInitiateRequest {
        /// <summary>
        /// The conformance request carries only the dataset name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves DatasetName null.
        /// </summary>
        public SDDatasetConformanceInitiateRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetConformanceInitiateRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetConformanceInitiateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetConformanceInitiateResponse {
        /// <summary>
        /// The conformance response returns only an SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetConformanceInitiateResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetConformanceInitiateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetCreate", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetCreateRequest {
        /// <summary>
        /// The create request has five string members, all of the same type. Their Order values
        /// alone fix which element each one becomes.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetDescription is at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string DatasetDescription;
        /// <summary>
        /// ApplicationName, ApplicationServerName and ApplicationVersion follow at Orders 2 to 4.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string ApplicationName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public string ApplicationServerName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=4)]
        public string ApplicationVersion;
        /// <summary>
        /// The default constructor leaves all five strings null.
        /// </summary>
        public SDDatasetCreateRequest() {
        }
        /// <summary>
        /// All five parameters are strings, so the compiler cannot catch two arguments passed in
        /// the wrong order. Named arguments avoid that mix-up.
        /// </summary>
        public SDDatasetCreateRequest(string DatasetName, string DatasetDescription, string ApplicationName, string ApplicationServerName, string ApplicationVersion) {
            this.DatasetName = DatasetName;
            this.DatasetDescription = DatasetDescription;
            this.ApplicationName = ApplicationName;
            this.ApplicationServerName = ApplicationServerName;
            // ApplicationVersion is kept as a string, so no version parsing happens here.
            this.ApplicationVersion = ApplicationVersion;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetCreateResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetCreateResponse {
        /// <summary>
        /// The create response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor leaves Message null.
        /// </summary>
        public SDDatasetCreateResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetCreateResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDelete", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetDeleteRequest {
        /// <summary>
        /// The dataset delete request carries just the name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves the name null.
        /// </summary>
        public SDDatasetDeleteRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetDeleteRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetDeleteResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetDeleteResponse {
        /// <summary>
        /// The dataset delete response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetDeleteResponse() {
        }
        /// <summary>
        /// This constructor wraps the given message.
        /// </summary>
        public SDDatasetDeleteResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetGetInfoRequest {
        /// <summary>
        /// The get-info request takes only DatasetName.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves the name null.
        /// </summary>
        public SDDatasetGetInfoRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetGetInfoRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetGetInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetGetInfoResponse {
        /// <summary>
        /// Message comes first, then a single DatasetInfo object rather than an array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// DatasetInfo is a reference, so it can be null when the element is missing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.DatasetInfo DatasetInfo;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetGetInfoResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetGetInfoResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetInfo DatasetInfo) {
            this.Message = Message;
            this.DatasetInfo = DatasetInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResult", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobResultRequest {
        /// <summary>
        /// The job-result request is keyed only by JobId. Its type matches the JobId strings
        /// returned by the backup-start, restore, restore-new-path and transfer-now responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string JobId;
        /// <summary>
        /// This constructor leaves JobId null.
        /// </summary>
        public SDDatasetJobResultRequest() {
        }
        /// <summary>
        /// This constructor sets JobId.
        /// </summary>
        public SDDatasetJobResultRequest(string JobId) {
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobResultResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobResultResponse {
        /// <summary>
        /// The job-result response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// ResultData is a single JobResult, so it can be null when the element is missing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.JobResult ResultData;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetJobResultResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetJobResultResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.JobResult ResultData) {
            this.Message = Message;
            this.ResultData = ResultData;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatus", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobStatusRequest {
        /// <summary>
        /// The job-status request also takes just a JobId string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string JobId;
        /// <summary>
        /// This constructor leaves JobId null.
        /// </summary>
        public SDDatasetJobStatusRequest() {
        }
        /// <summary>
        /// This constructor sets JobId.
        /// </summary>
        public SDDatasetJobStatusRequest(string JobId) {
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetJobStatusResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetJobStatusResponse {
        /// <summary>
        /// The job-status response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// Status is a nullable enum, so it may be null. Reading Status.Value without checking
        /// HasValue first throws InvalidOperationException in that case.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public System.Nullable<SDWServiceProxy.JobStatus> Status;
        /// <summary>
        /// With this constructor, Status starts as null.
        /// </summary>
        public SDDatasetJobStatusResponse() {
        }
        /// <summary>
        /// The constructor accepts a null Status.
        /// </summary>
        public SDDatasetJobStatusResponse(SDWServiceProxy.SDMessage Message, System.Nullable<SDWServiceProxy.JobStatus> Status) {
            this.Message = Message;
            this.Status = Status;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupEndRequest {
        /// <summary>
        /// The list-backup end request holds only the Tag of a listing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetListBackupEndRequest() {
        }
        /// <summary>
        /// This constructor sets Tag.
        /// </summary>
        public SDDatasetListBackupEndRequest(string Tag) {
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupEndResponse {
        /// <summary>
        /// The list-backup end response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetListBackupEndResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetListBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupNextRequest {
        /// <summary>
        /// The list-backup next request has the same shape as the other next requests: Tag at Order
        /// 0, Maximum at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is an int, so it is always sent, and it is 0 when unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        /// <summary>
        /// The default constructor leaves Tag null and Maximum at 0.
        /// </summary>
        public SDDatasetListBackupNextRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetListBackupNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupNextResponse {
        /// <summary>
        /// Message comes first, then the listed items, then a count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The field BackupInfo shares its name with its element type, SDWServiceProxy.BackupInfo.
        /// The qualified type name keeps the declaration unambiguous.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.BackupInfo[] BackupInfo;
        /// <summary>
        /// Records is reported beside the BackupInfo array and is filled independently of its
        /// length.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int Records;
        /// <summary>
        /// With this constructor, BackupInfo is null and Records is 0.
        /// </summary>
        public SDDatasetListBackupNextResponse() {
        }
        /// <summary>
        /// The constructor stores the array and the count as passed.
        /// </summary>
        public SDDatasetListBackupNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.BackupInfo[] BackupInfo, int Records) {
            this.Message = Message;
            this.BackupInfo = BackupInfo;
            this.Records = Records;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupStartRequest {
        /// <summary>
        /// The list-backup start request takes DatasetName and BackupId, but no BackupVersion.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupId is an int, always serialized, and 0 if unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupId;
        /// <summary>
        /// The default constructor leaves the name null and the id at 0.
        /// </summary>
        public SDDatasetListBackupStartRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetListBackupStartRequest(string DatasetName, int BackupId) {
            this.DatasetName = DatasetName;
            this.BackupId = BackupId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetListBackupStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetListBackupStartResponse {
        /// <summary>
        /// The list-backup start response has the same three-member layout as the other start
        /// responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is an int at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int MemberCount;
        /// <summary>
        /// Tag is at Order 2. It has the same type and name as the Tag member of the list-backup
        /// next and end requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null and MemberCount at 0.
        /// </summary>
        public SDDatasetListBackupStartResponse() {
        }
        /// <summary>
        /// The constructor sets all three members in order.
        /// </summary>
        public SDDatasetListBackupStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndRequest {
        /// <summary>
        /// The member iteration end request carries only the iteration's Tag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetMemberIterEndRequest() {
        }
        /// <summary>
        /// This constructor sets Tag.
        /// </summary>
        public SDDatasetMemberIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterEndResponse {
        /// <summary>
        /// The member iteration end response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetMemberIterEndResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetMemberIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextRequest {
        /// <summary>
        /// The member iteration next request takes Tag at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum follows at Order 1 as a non-nullable int.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        /// <summary>
        /// The default constructor leaves Tag null and Maximum at 0.
        /// </summary>
        public SDDatasetMemberIterNextRequest() {
        }
        /// <summary>
        /// The constructor sets Tag, then Maximum.
        /// </summary>
        public SDDatasetMemberIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterNextResponse {
        /// <summary>
        /// This next response has only two members. Unlike the version and list-backup next
        /// responses, it carries no Records count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberInfo is the DatasetMemberInfo array. Its Length is the only count this message
        /// provides for the reply, and the field may be null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.DatasetMemberInfo[] MemberInfo;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetMemberIterNextResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetMemberIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetMemberInfo[] MemberInfo) {
            this.Message = Message;
            this.MemberInfo = MemberInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartRequest {
        /// <summary>
        /// The member iteration start request needs only DatasetName.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves the name null.
        /// </summary>
        public SDDatasetMemberIterStartRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetMemberIterStartRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberIterStartResponse {
        /// <summary>
        /// The member iteration start response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// MemberCount is an int at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int MemberCount;
        /// <summary>
        /// The Tag at Order 2 matches, in name and type, the Tag taken by the member iteration next
        /// and end requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null and MemberCount at 0.
        /// </summary>
        public SDDatasetMemberIterStartResponse() {
        }
        /// <summary>
        /// The constructor sets the three members in order.
        /// </summary>
        public SDDatasetMemberIterStartResponse(SDWServiceProxy.SDMessage Message, int MemberCount, string Tag) {
            this.Message = Message;
            this.MemberCount = MemberCount;
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemove", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveRequest {
        /// <summary>
        /// The member-remove request names the dataset first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// DatasetAccessPoints uses the SDStorageResource element type, the same one as the
        /// AccessPointList of the VSS requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.SDStorageResource[] DatasetAccessPoints;
        /// <summary>
        /// FileSystemType is nullable here too, so it can be left null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType;
        /// <summary>
        /// VolumeManagerType is a plain string at the last position.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public string VolumeManagerType;
        /// <summary>
        /// The default constructor leaves every member null.
        /// </summary>
        public SDDatasetMemberRemoveRequest() {
        }
        /// <summary>
        /// The constructor arguments follow Orders 0 to 3.
        /// </summary>
        public SDDatasetMemberRemoveRequest(string DatasetName, SDWServiceProxy.SDStorageResource[] DatasetAccessPoints, System.Nullable<SDWServiceProxy.FileSystemType> FileSystemType, string VolumeManagerType) {
            this.DatasetName = DatasetName;
            this.DatasetAccessPoints = DatasetAccessPoints;
            this.FileSystemType = FileSystemType;
            this.VolumeManagerType = VolumeManagerType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMemberRemoveResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMemberRemoveResponse {
        /// <summary>
        /// The member-remove response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetMemberRemoveResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetMemberRemoveResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMetadataGetRequest {
        /// <summary>
        /// The dataset metadata-get request takes only the name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves the name null.
        /// </summary>
        public SDDatasetMetadataGetRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetMetadataGetRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMetadataGetResponse {
        /// <summary>
        /// Message comes first, then the metadata array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// DatasetMetadata is an array of Metadata, the same element type that the dataset
        /// metadata-set request sends.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.Metadata[] DatasetMetadata;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetMetadataGetResponse() {
        }
        /// <summary>
        /// The constructor stores both members as given.
        /// </summary>
        public SDDatasetMetadataGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.Metadata[] DatasetMetadata) {
            this.Message = Message;
            this.DatasetMetadata = DatasetMetadata;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMetadataSetRequest {
        /// <summary>
        /// The dataset metadata-set request sends the name and the metadata array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// The Metadata array is passed by reference, and whatever it holds, null included, is
        /// serialized.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.Metadata[] DatasetMetadata;
        /// <summary>
        /// The default constructor leaves both members null.
        /// </summary>
        public SDDatasetMetadataSetRequest() {
        }
        /// <summary>
        /// The constructor sets the name, then the array.
        /// </summary>
        public SDDatasetMetadataSetRequest(string DatasetName, SDWServiceProxy.Metadata[] DatasetMetadata) {
            this.DatasetName = DatasetName;
            this.DatasetMetadata = DatasetMetadata;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetMetadataSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetMetadataSetResponse {
        /// <summary>
        /// The dataset metadata-set response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetMetadataSetResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetMetadataSetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterEndRequest {
        /// <summary>
        /// The policy iteration end request carries only the Tag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null.
        /// </summary>
        public SDDatasetPolicyIterEndRequest() {
        }
        /// <summary>
        /// This constructor sets Tag.
        /// </summary>
        public SDDatasetPolicyIterEndRequest(string Tag) {
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterEndResponse {
        /// <summary>
        /// The policy iteration end response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetPolicyIterEndResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetPolicyIterEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNext", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextRequest {
        /// <summary>
        /// The policy iteration next request follows the usual Tag-then-Maximum layout.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string Tag;
        /// <summary>
        /// Maximum is an int, so it is always sent, and it is 0 if unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int Maximum;
        /// <summary>
        /// The default constructor leaves Tag null and Maximum at 0.
        /// </summary>
        public SDDatasetPolicyIterNextRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetPolicyIterNextRequest(string Tag, int Maximum) {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterNextResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterNextResponse {
        /// <summary>
        /// The policy iteration next response has Message, then the list, with no Records count.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyInfoList holds DatasetPolicyInfo items and may be null or empty.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetPolicyIterNextResponse() {
        }
        /// <summary>
        /// The constructor stores both values as passed.
        /// </summary>
        public SDDatasetPolicyIterNextResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.DatasetPolicyInfo[] PolicyInfoList) {
            this.Message = Message;
            this.PolicyInfoList = PolicyInfoList;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterStart", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterStartRequest {
        /// <summary>
        /// This request declares no body members, so its message is only the empty
        /// SDDatasetPolicyIterStart wrapper element. The other iteration starts all send at least a
        /// DatasetName.
        /// </summary>
        public SDDatasetPolicyIterStartRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetPolicyIterStartResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetPolicyIterStartResponse {
        /// <summary>
        /// The policy iteration start response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// Here the count is named PolicyCount rather than MemberCount, so code handling several
        /// start responses cannot read one shared field name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int PolicyCount;
        /// <summary>
        /// The Tag at Order 2 matches, in name and type, the Tag taken by the policy iteration next
        /// and end requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string Tag;
        /// <summary>
        /// This constructor leaves Tag null and PolicyCount at 0.
        /// </summary>
        public SDDatasetPolicyIterStartResponse() {
        }
        /// <summary>
        /// The constructor sets the three members in order.
        /// </summary>
        public SDDatasetPolicyIterStartResponse(SDWServiceProxy.SDMessage Message, int PolicyCount, string Tag) {
            this.Message = Message;
            this.PolicyCount = PolicyCount;
            this.Tag = Tag;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtect", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectRequest {
        /// <summary>
        /// The protect request pairs a dataset name with a flag.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// Protect is a bool, so it is always sent. A request built with the default constructor
        /// sends false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public bool Protect;
        /// <summary>
        /// The default constructor leaves the name null and Protect false.
        /// </summary>
        public SDDatasetProtectRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetProtectRequest(string DatasetName, bool Protect) {
            this.DatasetName = DatasetName;
            this.Protect = Protect;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectResponse {
        /// <summary>
        /// The protect response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetProtectResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetProtectResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicyGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicyGetRequest {
        /// <summary>
        /// The protection-policy get request takes only the dataset name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// This constructor leaves the name null.
        /// </summary>
        public SDDatasetProtectionPolicyGetRequest() {
        }
        /// <summary>
        /// This constructor sets the name.
        /// </summary>
        public SDDatasetProtectionPolicyGetRequest(string DatasetName) {
            this.DatasetName = DatasetName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicyGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicyGetResponse {
        /// <summary>
        /// The response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// PolicyName comes back as a single string, the same type that the protection-policy set
        /// request sends.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string PolicyName;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetProtectionPolicyGetResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetProtectionPolicyGetResponse(SDWServiceProxy.SDMessage Message, string PolicyName) {
            this.Message = Message;
            this.PolicyName = PolicyName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicySetRequest {
        /// <summary>
        /// The protection-policy set request takes the dataset name at Order 0.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// PolicyName follows at Order 1. Both members are strings, so swapping the constructor
        /// arguments would compile without error.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string PolicyName;
        /// <summary>
        /// The default constructor leaves both strings null.
        /// </summary>
        public SDDatasetProtectionPolicySetRequest() {
        }
        /// <summary>
        /// The constructor stores DatasetName first, then PolicyName.
        /// </summary>
        public SDDatasetProtectionPolicySetRequest(string DatasetName, string PolicyName) {
            this.DatasetName = DatasetName;
            this.PolicyName = PolicyName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetProtectionPolicySetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetProtectionPolicySetResponse {
        /// <summary>
        /// The protection-policy set response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetProtectionPolicySetResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetProtectionPolicySetResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPath", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathRequest {
        /// <summary>
        /// The restore-new-path request names a backup with DatasetName, BackupVersion and BackupId
        /// at Orders 0 to 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a non-nullable int.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is a non-nullable int.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// RestoreNewPathParams is the last member, an array that may be null or empty.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.RestoreNewPathParam[] RestoreNewPathParams;
        /// <summary>
        /// The default constructor leaves the references null and both ints at 0.
        /// </summary>
        public SDDatasetRestoreNewPathRequest() {
        }
        /// <summary>
        /// The constructor arguments map onto Orders 0 to 3.
        /// </summary>
        public SDDatasetRestoreNewPathRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.RestoreNewPathParam[] RestoreNewPathParams) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.RestoreNewPathParams = RestoreNewPathParams;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreNewPathResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreNewPathResponse {
        /// <summary>
        /// The restore-new-path response returns the SDMessage first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId is a string with the same type that the job-status and job-result requests accept.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetRestoreNewPathResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetRestoreNewPathResponse(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestore", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreRequest {
        /// <summary>
        /// The restore request starts like the connect request: name, version and id at Orders 0 to
        /// 2.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is an int, always serialized.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// BackupId is an int, always serialized.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public int BackupId;
        /// <summary>
        /// PrimarySnapshots has the same SnapshotLocator array type as in the connect request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.SnapshotLocator[] PrimarySnapshots;
        /// <summary>
        /// AccessPoints uses AccessPointSpecification, which is a different element type from the
        /// SDStorageResource access points in the VSS and member-remove requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=4)]
        public SDWServiceProxy.AccessPointSpecification[] AccessPoints;
        /// <summary>
        /// The default constructor leaves both arrays null and both ints at 0.
        /// </summary>
        public SDDatasetRestoreRequest() {
        }
        /// <summary>
        /// The five arguments line up with Orders 0 to 4.
        /// </summary>
        public SDDatasetRestoreRequest(string DatasetName, int BackupVersion, int BackupId, SDWServiceProxy.SnapshotLocator[] PrimarySnapshots, SDWServiceProxy.AccessPointSpecification[] AccessPoints) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
            this.PrimarySnapshots = PrimarySnapshots;
            // The AccessPoints array is stored by reference.
            this.AccessPoints = AccessPoints;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetRestoreResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetRestoreResponse {
        /// <summary>
        /// The restore response returns the SDMessage first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId is a string, as in the other job-returning responses.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetRestoreResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetRestoreResponse(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetSecondaryRetentionInfoGet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetSecondaryRetentionInfoGetRequest {
        /// <summary>
        /// The secondary retention info request takes the dataset name first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// Here RetentionType is nullable, so the request can be sent with no retention type at
        /// all. The transfer-now and backup-start requests require one.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public System.Nullable<SDWServiceProxy.RetentionType> RetentionType;
        /// <summary>
        /// The default constructor leaves both members null.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetRequest() {
        }
        /// <summary>
        /// The constructor accepts null for RetentionType.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetRequest(string DatasetName, System.Nullable<SDWServiceProxy.RetentionType> RetentionType) {
            this.DatasetName = DatasetName;
            this.RetentionType = RetentionType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetSecondaryRetentionInfoGetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetSecondaryRetentionInfoGetResponse {
        /// <summary>
        /// The response opens with the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// The field RetentionInfo shares its name with its element type. It holds zero or more
        /// entries, or null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.RetentionInfo[] RetentionInfo;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetSecondaryRetentionInfoGetResponse(SDWServiceProxy.SDMessage Message, SDWServiceProxy.RetentionInfo[] RetentionInfo) {
            this.Message = Message;
            this.RetentionInfo = RetentionInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNow", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetTransferNowRequest {
        /// <summary>
        /// The transfer-now request takes a dataset name and a required retention type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// RetentionType is non-nullable, so an unset field sends the enum's default value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public SDWServiceProxy.RetentionType RetentionType;
        /// <summary>
        /// The default constructor leaves the name null.
        /// </summary>
        public SDDatasetTransferNowRequest() {
        }
        /// <summary>
        /// The constructor sets both members in body order.
        /// </summary>
        public SDDatasetTransferNowRequest(string DatasetName, SDWServiceProxy.RetentionType RetentionType) {
            this.DatasetName = DatasetName;
            this.RetentionType = RetentionType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetTransferNowResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetTransferNowResponse {
        /// <summary>
        /// The transfer-now response returns the SDMessage first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// JobId is a string with the same type as the JobId accepted by the job-status and
        /// job-result requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public string JobId;
        /// <summary>
        /// This constructor leaves both members null.
        /// </summary>
        public SDDatasetTransferNowResponse() {
        }
        /// <summary>
        /// This constructor sets both members in body order.
        /// </summary>
        public SDDatasetTransferNowResponse(SDWServiceProxy.SDMessage Message, string JobId) {
            this.Message = Message;
            this.JobId = JobId;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupEnd", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupEndRequest {
        /// <summary>
        /// The VSS backup-end request carries the dataset name, a version and an access point list.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is an int, with the same type as the one returned by the backup-start
        /// response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// AccessPointList is an SDStorageResource array, the same element type as in the VSS
        /// prepare request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public SDWServiceProxy.SDStorageResource[] AccessPointList;
        /// <summary>
        /// The default constructor leaves the references null and the version at 0.
        /// </summary>
        public SDDatasetVSSBackupEndRequest() {
        }
        /// <summary>
        /// The constructor follows Orders 0 to 2.
        /// </summary>
        public SDDatasetVSSBackupEndRequest(string DatasetName, int BackupVersion, SDWServiceProxy.SDStorageResource[] AccessPointList) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.AccessPointList = AccessPointList;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupEndResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupEndResponse {
        /// <summary>
        /// The VSS backup-end response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetVSSBackupEndResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetVSSBackupEndResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepare", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareRequest {
        /// <summary>
        /// The VSS prepare request has four members, with NodeNameOrId between the version and the
        /// access point list.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public string DatasetName;
        /// <summary>
        /// BackupVersion is a non-nullable int at Order 1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=1)]
        public int BackupVersion;
        /// <summary>
        /// NodeNameOrId is a string at Order 2, sent exactly as given.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=2)]
        public string NodeNameOrId;
        /// <summary>
        /// AccessPointList is at Order 3. It has the same SDStorageResource array type as in the
        /// VSS end request, so the same array can be passed to both.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=3)]
        public SDWServiceProxy.SDStorageResource[] AccessPointList;
        /// <summary>
        /// The default constructor leaves every reference null and the version at 0.
        /// </summary>
        public SDDatasetVSSBackupPrepareRequest() {
        }
        /// <summary>
        /// The constructor arguments map onto Orders 0 to 3.
        /// </summary>
        public SDDatasetVSSBackupPrepareRequest(string DatasetName, int BackupVersion, string NodeNameOrId, SDWServiceProxy.SDStorageResource[] AccessPointList) {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.NodeNameOrId = NodeNameOrId;
            this.AccessPointList = AccessPointList;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDatasetVSSBackupPrepareResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", IsWrapped=true)]
    public partial class SDDatasetVSSBackupPrepareResponse {
        /// <summary>
        /// The VSS prepare response holds only the SDMessage.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0", Order=0)]
        public SDWServiceProxy.SDMessage Message;
        /// <summary>
        /// This constructor creates an empty response.
        /// </summary>
        public SDDatasetVSSBackupPrepareResponse() {
        }
        /// <summary>
        /// This constructor sets Message.
        /// </summary>
        public SDDatasetVSSBackupPrepareResponse(SDWServiceProxy.SDMessage Message) {
            this.Message = Message;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryBaseDeviceListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryBaseDeviceListInfoRequest {
        /// <summary>
        /// This request belongs to the Discovery namespace rather than the Dataset one and declares
        /// no body members. Its message is only the empty SDDiscoveryBaseDeviceListInfo wrapper
        /// element.
        /// </summary>
        public SDDiscoveryBaseDeviceListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryBaseDeviceListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryBaseDeviceListInfoResponse {
        /// <summary>
        /// This response declares no body members either. Unlike every Dataset response, it has no
        /// SDMessage, so nothing in the message body can be read back into this object.
        /// </summary>
        public SDDiscoveryBaseDeviceListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryDiskGroupListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryDiskGroupListInfoRequest {
        /// <summary>
        /// Only the wrapper name, in the Discovery namespace, distinguishes this request on the
        /// wire.
        /// </summary>
        public SDDiscoveryDiskGroupListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryDiskGroupListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryDiskGroupListInfoResponse {
        /// <summary>
        /// This response has no body members, so the wrapper element is all it maps.
        /// </summary>
        public SDDiscoveryDiskGroupListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryFileSystemListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryFileSystemListInfoRequest {
        /// <summary>
        /// This request sends an empty Discovery-namespace wrapper.
        /// </summary>
        public SDDiscoveryFileSystemListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryFileSystemListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryFileSystemListInfoResponse {
        /// <summary>
        /// This response has no fields, so there is nothing to read after the call.
        /// </summary>
        public SDDiscoveryFileSystemListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryGetInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryGetInfoRequest {
        /// <summary>
        /// This request is empty apart from its Discovery-namespace wrapper.
        /// </summary>
        public SDDiscoveryGetInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryGetInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryGetInfoResponse {
        /// <summary>
        /// This response declares no body members.
        /// </summary>
        public SDDiscoveryGetInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryInitiatorListInfoRequest {
        /// <summary>
        /// This request sends an empty wrapper in the Discovery namespace.
        /// </summary>
        public SDDiscoveryInitiatorListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryInitiatorListInfoResponse {
        /// <summary>
        /// This response has no fields.
        /// </summary>
        public SDDiscoveryInitiatorListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorTargetListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryInitiatorTargetListInfoRequest {
        /// <summary>
        /// This request is an empty Discovery wrapper.
        /// </summary>
        public SDDiscoveryInitiatorTargetListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryInitiatorTargetListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryInitiatorTargetListInfoResponse {
        /// <summary>
        /// This response has no body members to read.
        /// </summary>
        public SDDiscoveryInitiatorTargetListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoverySnapshotListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoverySnapshotListInfoRequest {
        /// <summary>
        /// This request sends an empty wrapper, distinguished on the wire only by its name in the
        /// Discovery namespace.
        /// </summary>
        public SDDiscoverySnapshotListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoverySnapshotListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoverySnapshotListInfoResponse {
        /// <summary>
        /// This response carries no members, so it has no place to hold any returned data.
        /// </summary>
        public SDDiscoverySnapshotListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryStorageResourceListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryStorageResourceListInfoRequest {
        /// <summary>
        /// This request is an empty Discovery wrapper.
        /// </summary>
        public SDDiscoveryStorageResourceListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryStorageResourceListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryStorageResourceListInfoResponse {
        /// <summary>
        /// This response declares no fields.
        /// </summary>
        public SDDiscoveryStorageResourceListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryVolumeListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryVolumeListInfoRequest {
        /// <summary>
        /// Like the other Discovery requests, it has only the parameterless constructor and an
        /// empty body.
        /// </summary>
        public SDDiscoveryVolumeListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDDiscoveryVolumeListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Discovery/v_1.0", IsWrapped=true)]
    public partial class SDDiscoveryVolumeListInfoResponse {
        /// <summary>
        /// This response has no body members. Adding any would need MessageBodyMember attributes
        /// with the Discovery namespace to stay inside this wrapper.
        /// </summary>
        public SDDiscoveryVolumeListInfoResponse() {
        }
    }
}
