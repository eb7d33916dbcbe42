#pragma warning disable 1591

namespace SDWServiceProxy {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum ShareType {
        
        /// <remarks/>
        cifs,
        
        /// <remarks/>
        nfs,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapMirrorState {
        
        /// <remarks/>
        unknown,
        
        /// <remarks/>
        uninitialized,
        
        /// <remarks/>
        snapmirrored,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("broken-off")]
        brokenoff,
        
        /// <remarks/>
        quiesced,
        
        /// <remarks/>
        source,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapMirrorStatus {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Idle,
        
        /// <remarks/>
        Transfering,
        
        /// <remarks/>
        Pending,
        
        /// <remarks/>
        Aborting,
        
        /// <remarks/>
        Migrating,
        
        /// <remarks/>
        Quiescing,
        
        /// <remarks/>
        Resyncing,
        
        /// <remarks/>
        Waiting,
        
        /// <remarks/>
        Syncing,
        
        /// <remarks/>
        InSync,
        
        /// <remarks/>
        Unrecognized,
        
        /// <remarks/>
        Checking,
        
        /// <remarks/>
        Fixing,
        
        /// <remarks/>
        Paused,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapVaultState {
        
        /// <remarks/>
        uninitialized,
        
        /// <remarks/>
        snapvaulted,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("broken-off")]
        brokenoff,
        
        /// <remarks/>
        unknown,
        
        /// <remarks/>
        source,
        
        /// <remarks/>
        restoring,
        
        /// <remarks/>
        quiesced,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum SnapVaultStatus {
        
        /// <remarks/>
        unknown,
        
        /// <remarks/>
        idle,
        
        /// <remarks/>
        transfering,
        
        /// <remarks/>
        pending,
        
        /// <remarks/>
        aborting,
        
        /// <remarks/>
        quiescing,
        
        /// <remarks/>
        resyncing,
        
        /// <remarks/>
        restoring,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum SplitType {
        
        /// <remarks/>
        sync,
        
        /// <remarks/>
        @async,
        
        /// <remarks/>
        off,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum StorageSystemCredentialSystemType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Storage System")]
        StorageSystem,
        
        /// <remarks/>
        DFM,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum StorageSystemShareShareType {
        
        /// <remarks/>
        cifs,
        
        /// <remarks/>
        nfs,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum TransferStatus {
        
        /// <remarks/>
        NOTSTARTED,
        
        /// <remarks/>
        INPROGRESS,
        
        /// <remarks/>
        FAILED,
        
        /// <remarks/>
        SUCCESS,
        
        /// <remarks/>
        InvalidBackupVersion,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public enum VolumeBasedRestore {
        
        /// <remarks/>
        preview,
        
        /// <remarks/>
        execute,
        
        /// <remarks/>
        forceexecute,
        
        /// <remarks/>
        none,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="VolumeBasedRestore", Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1")]
    public enum VolumeBasedRestore1 {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        execute,
        
        /// <remarks/>
        forceexecute,
        
        /// <remarks/>
        preview,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum VolumeManagerType {
        
        /// <remarks/>
        vxvm,
        
        /// <remarks/>
        lvm,
        
        /// <remarks/>
        svm,
        
        /// <remarks/>
        other,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Provision/v_1_1")]
    public enum VolumeState {
        
        /// <remarks/>
        unrecognized,
        
        /// <remarks/>
        offline,
        
        /// <remarks/>
        online,
        
        /// <remarks/>
        partial,
        
        /// <remarks/>
        failed,
        
        /// <remarks/>
        creating,
        
        /// <remarks/>
        restricted,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum iGroupInfoIGroupType {
        
        /// <remarks/>
        fcp,
        
        /// <remarks/>
        iscsi,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public enum iGroupInfoOSType {
        
        /// <remarks/>
        @default,
        
        /// <remarks/>
        solaris,
        
        /// <remarks/>
        windows,
        
        /// <remarks/>
        hpux,
        
        /// <remarks/>
        linux,
        
        /// <remarks/>
        aix,
        
        /// <remarks/>
        netware,
        
        /// <remarks/>
        vmware,
        
        /// <remarks/>
        openvms,
    }
}

#pragma warning restore 1591
