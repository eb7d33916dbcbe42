// Message contracts of the SDAdmin_10 operations, written from the contracts and callers that use them.
namespace SDWServiceProxy.SDAdmin_10 {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxy", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminAPIProxyRequest {
        /// <summary>
        /// Each Admin request is wrapped in an element named after its operation, here
        /// SDAdminAPIProxy, in the Admin v_1.0 namespace. That namespace differs from the DR
        /// namespace used in SDDRInterfaces, so an Admin wrapper never matches a DR message even if
        /// the element names were equal.
        /// </summary>
        public SDAdminAPIProxyRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminAPIProxyResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminAPIProxyResponse {
        /// <summary>
        /// The response wrapper keeps the full class name, SDAdminAPIProxyResponse. The request
        /// wrapper drops its Request suffix.
        /// </summary>
        public SDAdminAPIProxyResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminGetWebServicesInfoRequest {
        /// <summary>
        /// The constructor sets nothing, so every request starts in its default state. The caller
        /// assigns values before handing the message to the channel.
        /// </summary>
        public SDAdminGetWebServicesInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminGetWebServicesInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminGetWebServicesInfoResponse {
        /// <summary>
        /// The wire sees only WrapperName and WrapperNamespace. Renaming this class goes unnoticed
        /// by the service, but editing either attribute value makes the reply stop matching.
        /// </summary>
        public SDAdminGetWebServicesInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminLicenseListInfoRequest {
        /// <summary>
        /// The license list request travels as SDAdminLicenseListInfo, the same operation-name
        /// pattern as the other wrappers in this file.
        /// </summary>
        public SDAdminLicenseListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminLicenseListInfoResponse {
        public SDAdminLicenseListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSet", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminLicenseSetRequest {
        /// <summary>
        /// Setting a license uses the SDAdminLicenseSet wrapper. It sits in the same Admin
        /// namespace as the Admin-namespace data types in SDCommonTypes.cs, such as SDLicenseInfo
        /// and SDProductInfo.
        /// </summary>
        public SDAdminLicenseSetRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminLicenseSetResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminLicenseSetResponse {
        public SDAdminLicenseSetResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfo", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminProductListInfoRequest {
        public SDAdminProductListInfoRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductListInfoResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminProductListInfoResponse {
        public SDAdminProductListInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfig", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminProductSetConfigRequest {
        /// <summary>
        /// The product configuration request is wrapped as SDAdminProductSetConfig. Its reply is
        /// wrapped as SDAdminProductSetConfigResponse.
        /// </summary>
        public SDAdminProductSetConfigRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminProductSetConfigResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminProductSetConfigResponse {
        public SDAdminProductSetConfigResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupport", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminSendAutosupportRequest {
        /// <summary>
        /// The autosupport request uses the SDAdminSendAutosupport wrapper. It shares its namespace
        /// with the AutosupportMessage type in SDCommonTypes.cs.
        /// </summary>
        public SDAdminSendAutosupportRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSendAutosupportResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminSendAutosupportResponse {
        public SDAdminSendAutosupportResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentials", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminSetStorageSystemCredentialsRequest {
        /// <summary>
        /// The credentials request is wrapped as SDAdminSetStorageSystemCredentials in the Admin
        /// namespace. Because IsWrapped is true, its body sits inside that single element rather
        /// than directly in the SOAP body.
        /// </summary>
        public SDAdminSetStorageSystemCredentialsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDAdminSetStorageSystemCredentialsResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDAdminSetStorageSystemCredentialsResponse {
        public SDAdminSetStorageSystemCredentialsResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDIsServiceLicensedOnStorageSystem", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDIsServiceLicensedOnStorageSystemRequest {
        /// <summary>
        /// This wrapper name lacks the SDAdmin prefix the other wrappers here carry, but it still
        /// lives in the Admin v_1.0 namespace. The attribute value, not the class name or its
        /// prefix, is what the service matches on.
        /// </summary>
        public SDIsServiceLicensedOnStorageSystemRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SDIsServiceLicensedOnStorageSystemResponse", WrapperNamespace="http://www.galdalor.com/SnapDrive/Admin/v_1.0", IsWrapped=true)]
    public partial class SDIsServiceLicensedOnStorageSystemResponse {
        /// <summary>
        /// The reply keeps the same unprefixed name with Response appended:
        /// SDIsServiceLicensedOnStorageSystemResponse.
        /// </summary>
        public SDIsServiceLicensedOnStorageSystemResponse() {
        }
    }
}
