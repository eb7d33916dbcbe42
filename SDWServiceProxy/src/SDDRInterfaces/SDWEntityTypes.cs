namespace SDDRInterfaces {
    using SDWServiceProxy;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConnectedStorage {
        
        private LunInformation lunInformationField;
        
        private SDBaseDevice hostBaseDeviceField;
        
        private SDHostVolume hostVolumeField;
        
        private SDFileSystem hostFileSystemField;
        
        private SDDiskGroup diskGroupField;
        
        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public LunInformation LunInformation {
            get {
                return this.lunInformationField;
            }
            set {
                this.lunInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SDBaseDevice HostBaseDevice {
            get {
                return this.hostBaseDeviceField;
            }
            set {
                this.hostBaseDeviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SDHostVolume HostVolume {
            get {
                return this.hostVolumeField;
            }
            set {
                this.hostVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public SDFileSystem HostFileSystem {
            get {
                return this.hostFileSystemField;
            }
            set {
                this.hostFileSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public SDDiskGroup DiskGroup {
            get {
                return this.diskGroupField;
            }
            set {
                this.diskGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public SDMessage message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DiskGroup {
        
        private string diskGroupNameField;
        
        private ulong sizeField;
        
        private bool sizeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string DiskGroupName {
            get {
                return this.diskGroupNameField;
            }
            set {
                this.diskGroupNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ulong Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SizeSpecified {
            get {
                return this.sizeFieldSpecified;
            }
            set {
                this.sizeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InitiatorInformation {
        
        private string nodeNameField;
        
        private string uniqueInitiatorNameField;
        
        private string mappingNameField;
        
        private InitiatorType initiatorTypeField;
        
        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string NodeName {
            get {
                return this.nodeNameField;
            }
            set {
                this.nodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string UniqueInitiatorName {
            get {
                return this.uniqueInitiatorNameField;
            }
            set {
                this.uniqueInitiatorNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string MappingName {
            get {
                return this.mappingNameField;
            }
            set {
                this.mappingNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public InitiatorType InitiatorType {
            get {
                return this.initiatorTypeField;
            }
            set {
                this.initiatorTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public SDMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SDInitiatorPort {
        
        private InitiatorInformation initiatorInfoField;
        
        private string oSDeviceNameField;
        
        private string portNameField;
        
        private bool onlineField;
        
        private string vendorNameField;
        
        private string driverVersionField;
        
        private string firmwareVersionField;
        
        private string modelField;
        
        private string serialNoField;
        
        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public InitiatorInformation InitiatorInfo {
            get {
                return this.initiatorInfoField;
            }
            set {
                this.initiatorInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string OSDeviceName {
            get {
                return this.oSDeviceNameField;
            }
            set {
                this.oSDeviceNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string PortName {
            get {
                return this.portNameField;
            }
            set {
                this.portNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool Online {
            get {
                return this.onlineField;
            }
            set {
                this.onlineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string DriverVersion {
            get {
                return this.driverVersionField;
            }
            set {
                this.driverVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string FirmwareVersion {
            get {
                return this.firmwareVersionField;
            }
            set {
                this.firmwareVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Model {
            get {
                return this.modelField;
            }
            set {
                this.modelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string SerialNo {
            get {
                return this.serialNoField;
            }
            set {
                this.serialNoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public SDMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HostInitiatorPorts {
        
        private string hostNameField;
        
        private SDInitiatorPort[] initiatorPortsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public SDInitiatorPort[] InitiatorPorts {
            get {
                return this.initiatorPortsField;
            }
            set {
                this.initiatorPortsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/DR")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageConnectParams {
        
        private string storageSystemNameField;
        
        private string snapshotNameField;
        
        private string lunPathField;
        
        private bool bSnapField;
        
        private bool bShareDiskField;
        
        private bool bAlreadyMappedField;
        
        private bool bManualIGroupMgmtField;
        
        private HostInitiatorPorts[] initiatorInfoField;
        
        private string[] iGroupNamesField;
        
        private ClusterGroupParams clusterGroupParamsField;
        
        private DiskGroup diskGroupField;
        
        private bool bAddCreateDiskGroupField;
        
        private bool bAddCreateDiskGroupFieldSpecified;
        
        private HostVolumeParams[] hostVolumeParamsField;
        
        private bool bCreateVolumeField;
        
        private bool bCreateVolumeFieldSpecified;
        
        private FileSystemParams fileSystemParamsField;
        
        private bool bCreateFileSystemField;
        
        private bool bCreateFileSystemFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string StorageSystemName {
            get {
                return this.storageSystemNameField;
            }
            set {
                this.storageSystemNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string SnapshotName {
            get {
                return this.snapshotNameField;
            }
            set {
                this.snapshotNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string LunPath {
            get {
                return this.lunPathField;
            }
            set {
                this.lunPathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool bSnap {
            get {
                return this.bSnapField;
            }
            set {
                this.bSnapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool bShareDisk {
            get {
                return this.bShareDiskField;
            }
            set {
                this.bShareDiskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool bAlreadyMapped {
            get {
                return this.bAlreadyMappedField;
            }
            set {
                this.bAlreadyMappedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool bManualIGroupMgmt {
            get {
                return this.bManualIGroupMgmtField;
            }
            set {
                this.bManualIGroupMgmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        public HostInitiatorPorts[] InitiatorInfo {
            get {
                return this.initiatorInfoField;
            }
            set {
                this.initiatorInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=8)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        public string[] iGroupNames {
            get {
                return this.iGroupNamesField;
            }
            set {
                this.iGroupNamesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public ClusterGroupParams ClusterGroupParams {
            get {
                return this.clusterGroupParamsField;
            }
            set {
                this.clusterGroupParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public DiskGroup DiskGroup {
            get {
                return this.diskGroupField;
            }
            set {
                this.diskGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool bAddCreateDiskGroup {
            get {
                return this.bAddCreateDiskGroupField;
            }
            set {
                this.bAddCreateDiskGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bAddCreateDiskGroupSpecified {
            get {
                return this.bAddCreateDiskGroupFieldSpecified;
            }
            set {
                this.bAddCreateDiskGroupFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=12)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/DRCommon")]
        public HostVolumeParams[] HostVolumeParams {
            get {
                return this.hostVolumeParamsField;
            }
            set {
                this.hostVolumeParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool bCreateVolume {
            get {
                return this.bCreateVolumeField;
            }
            set {
                this.bCreateVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bCreateVolumeSpecified {
            get {
                return this.bCreateVolumeFieldSpecified;
            }
            set {
                this.bCreateVolumeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public FileSystemParams FileSystemParams {
            get {
                return this.fileSystemParamsField;
            }
            set {
                this.fileSystemParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool bCreateFileSystem {
            get {
                return this.bCreateFileSystemField;
            }
            set {
                this.bCreateFileSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bCreateFileSystemSpecified {
            get {
                return this.bCreateFileSystemFieldSpecified;
            }
            set {
                this.bCreateFileSystemFieldSpecified = value;
            }
        }
    }
}
