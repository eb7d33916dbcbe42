#pragma warning disable 1591

namespace SDWServiceProxy.SDDataset_10 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public enum WhatToDelete {
        
        /// <remarks/>
        DeleteAll,
        
        /// <remarks/>
        DeleteAllLocal,
        
        /// <remarks/>
        DeleteAllRemote,
    }
}

#pragma warning restore 1591
