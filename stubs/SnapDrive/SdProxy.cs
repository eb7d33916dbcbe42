// Stand-in for the storage service client SDK's proxies (SnapDrive.Proxy): the service contracts,
// proxy and channel types and the SdProxyFactory that SmSDBroker's CSmSDSnapShot uses. Every proxy
// is a WCF net.tcp channel to the storage service stand-in (stubs/StorageService) at
// net.tcp://<host>:<port>/SnapDrive/<path>, without transport security.
namespace SnapDrive.Proxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using SnapDrive.Nsf.Interfaces;

    [ServiceContract(Namespace = NsfNamespace.Value)]
    public interface SDSnapshot_v1_1
    {
        [OperationContract] SDSnapshotCreateResponse SDSnapshotCreate(SDSnapshotCreateRequest request);
        [OperationContract] SDSnapshotsDeleteResponse SDSnapshotsDelete(SDSnapshotsDeleteRequest request);
        [OperationContract] SDSnapshotDeleteResponse SDSnapshotDelete(SDSnapshotDeleteRequest request);
        [OperationContract] SDSnapshotRestoreResponse1 SDSnapshotRestore(SDSnapshotRestoreRequest1 request);
        [OperationContract] SDSnapshotConnectResponse1 SDSnapshotConnect(SDSnapshotConnectRequest1 request);
        [OperationContract] SDSnapshotDisconnectResponse1 SDSnapshotDisconnect(SDSnapshotDisconnectRequest1 request);
        [OperationContract] SDSnapshotSetAttributesResponse SDSnapshotSetAttributes(SDSnapshotSetAttributesRequest request);
        [OperationContract] SDSnapshotsRenameResponse SDSnapshotsRename(SDSnapshotsRenameRequest request);
        [OperationContract] SDSnapshotRenameResponse SDSnapshotRename(SDSnapshotRenameRequest request);
    }

    [ServiceContract(Namespace = NsfNamespace.Value)]
    public interface SDDiscovery_v10Channel
    {
        [OperationContract] SDDiscoverySnapshotListInfoResponse SDDiscoverySnapshotListInfo(SDDiscoverySnapshotListInfoRequest request);
        [OperationContract] SDDiscoverSnapshotsResponse SDDiscoverSnapshots(SDDiscoverSnapshotsRequest request);
    }

    [ServiceContract(Namespace = NsfNamespace.Value)]
    public interface SDSnapRemote_v1_3
    {
        [OperationContract] SDSnapmirrorUpdateResponse SDSnapmirrorUpdate(SDSnapmirrorUpdateRequest request);
        [OperationContract] SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(SDSnapmirrorGetStatusRequest request);
        [OperationContract] SDRetentionPolicyRuleGetResponse SDRetentionPolicyRuleGet(SDRetentionPolicyRuleGetRequest request);
        [OperationContract] SDRetentionPolicyRuleSetResponse SDRetentionPolicyRuleSet(SDRetentionPolicyRuleSetRequest request);
    }

    [ServiceContract(Namespace = NsfNamespace.Value)]
    public interface SDAdmin_v10
    {
        [OperationContract] SDAdminSendAutosupportResponse SDAdminSendAutosupport(SDAdminSendAutosupportRequest request);
    }

    [ServiceContract(Namespace = NsfNamespace.Value)]
    public interface SDCloneSplit_v10
    {
        [OperationContract] SDCloneSplitStartResponse SDCloneSplitStart(SDCloneSplitStartRequest request);
        [OperationContract] SDCloneSplitEstimateResponse SDCloneSplitEstimate(SDCloneSplitEstimateRequest request);
    }

    /// <summary>
    /// Storage resolution channel; the broker only keeps a field of it and calls nothing on it.
    /// </summary>
    public interface SDStorageResolutionChannel
    {
    }

    /// <summary>
    /// A channel of contract T, reached through Proxy.
    /// </summary>
    public class SdChannel<T> where T : class
    {
        private readonly T m_proxy;

        public SdChannel(T proxy)
        {
            m_proxy = proxy;
        }

        public T Proxy
        {
            get { return m_proxy; }
        }
    }

    public class SDSnapshot_v1_1Proxy : ClientBase<SDSnapshot_v1_1>, SDSnapshot_v1_1
    {
        public SDSnapshot_v1_1Proxy(Binding binding, EndpointAddress address) : base(binding, address) { }

        public SDSnapshotCreateResponse SDSnapshotCreate(SDSnapshotCreateRequest request) { return Channel.SDSnapshotCreate(request); }
        public SDSnapshotsDeleteResponse SDSnapshotsDelete(SDSnapshotsDeleteRequest request) { return Channel.SDSnapshotsDelete(request); }
        public SDSnapshotDeleteResponse SDSnapshotDelete(SDSnapshotDeleteRequest request) { return Channel.SDSnapshotDelete(request); }
        public SDSnapshotRestoreResponse1 SDSnapshotRestore(SDSnapshotRestoreRequest1 request) { return Channel.SDSnapshotRestore(request); }
        public SDSnapshotConnectResponse1 SDSnapshotConnect(SDSnapshotConnectRequest1 request) { return Channel.SDSnapshotConnect(request); }
        public SDSnapshotDisconnectResponse1 SDSnapshotDisconnect(SDSnapshotDisconnectRequest1 request) { return Channel.SDSnapshotDisconnect(request); }
        public SDSnapshotSetAttributesResponse SDSnapshotSetAttributes(SDSnapshotSetAttributesRequest request) { return Channel.SDSnapshotSetAttributes(request); }
        public SDSnapshotsRenameResponse SDSnapshotsRename(SDSnapshotsRenameRequest request) { return Channel.SDSnapshotsRename(request); }
        public SDSnapshotRenameResponse SDSnapshotRename(SDSnapshotRenameRequest request) { return Channel.SDSnapshotRename(request); }
    }

    public class SDDiscovery_v10Proxy : ClientBase<SDDiscovery_v10Channel>, SDDiscovery_v10Channel
    {
        public SDDiscovery_v10Proxy(Binding binding, EndpointAddress address) : base(binding, address) { }

        public SDDiscoverySnapshotListInfoResponse SDDiscoverySnapshotListInfo(SDDiscoverySnapshotListInfoRequest request) { return Channel.SDDiscoverySnapshotListInfo(request); }
        public SDDiscoverSnapshotsResponse SDDiscoverSnapshots(SDDiscoverSnapshotsRequest request) { return Channel.SDDiscoverSnapshots(request); }
    }

    public class SDCloneSplit_v10_Proxy : ClientBase<SDCloneSplit_v10>, SDCloneSplit_v10
    {
        public SDCloneSplit_v10_Proxy(Binding binding, EndpointAddress address) : base(binding, address) { }

        public SDCloneSplitStartResponse SDCloneSplitStart(SDCloneSplitStartRequest request) { return Channel.SDCloneSplitStart(request); }
        public SDCloneSplitEstimateResponse SDCloneSplitEstimate(SDCloneSplitEstimateRequest request) { return Channel.SDCloneSplitEstimate(request); }
    }

    /// <summary>
    /// Creates the proxies. The methods with a uri take a pattern that is formatted with host and
    /// port; the others use the SDK's own path for the service.
    /// </summary>
    public static class SdProxyFactory
    {
        public const string SnapshotPath = "net.tcp://{0}:{1}/SnapDrive/Snapshot";
        public const string DiscoveryPath = "net.tcp://{0}:{1}/SnapDrive/Discovery";
        public const string AdminPath = "net.tcp://{0}:{1}/SnapDrive/Admin";
        public const string CloneSplitPath = "net.tcp://{0}:{1}/SnapDrive/CloneSplit";
        public const string StorageResolutionPath = "net.tcp://{0}:{1}/SnapDrive/StorageResolution";

        public static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.SendTimeout = TimeSpan.FromMinutes(10);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            return binding;
        }

        /// <summary>
        /// The storage service of this machine is reached on loopback, where it listens.
        /// </summary>
        private static EndpointAddress Address(string pattern, string host, int port)
        {
            if (string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                pattern = pattern.Replace("{0}", "localhost").Replace("//" + host + ":", "//localhost:");
                host = "localhost";
            }
            return new EndpointAddress(string.Format(pattern, host, port));
        }

        private static T CreateChannel<T>(string pattern, string host, int port)
        {
            return new ChannelFactory<T>(CreateBinding(), Address(pattern, host, port)).CreateChannel();
        }

        public static SDSnapshot_v1_1Proxy GetSdSnapshotProxy(string host, int port)
        {
            return new SDSnapshot_v1_1Proxy(CreateBinding(), Address(SnapshotPath, host, port));
        }

        public static SDSnapshot_v1_1 GetSnapshotProxy(string host, int port, string uri)
        {
            return CreateChannel<SDSnapshot_v1_1>(uri, host, port);
        }

        public static SDDiscovery_v10Proxy GetSdDiscoveryProxy(string host, int port)
        {
            return new SDDiscovery_v10Proxy(CreateBinding(), Address(DiscoveryPath, host, port));
        }

        public static SdChannel<SDDiscovery_v10Channel> GetDiscoveryProxy(string host, int port, string uri)
        {
            return new SdChannel<SDDiscovery_v10Channel>(CreateChannel<SDDiscovery_v10Channel>(uri, host, port));
        }

        public static SdChannel<SDStorageResolutionChannel> GetStorageResolutionProxy(string host, int port)
        {
            return new SdChannel<SDStorageResolutionChannel>(CreateChannel<SDStorageResolutionChannel>(StorageResolutionPath, host, port));
        }

        public static SDSnapRemote_v1_3 GetSnapRemoteProxy(string host, int port, string uri)
        {
            return CreateChannel<SDSnapRemote_v1_3>(uri, host, port);
        }

        public static SDAdmin_v10 GetSDAdminProxy(string host, int port)
        {
            return CreateChannel<SDAdmin_v10>(AdminPath, host, port);
        }

        public static SDAdmin_v10 GetAdminProxy(string host, int port, string uri)
        {
            return CreateChannel<SDAdmin_v10>(uri, host, port);
        }

        public static SDCloneSplit_v10_Proxy GetSDCloneSplitProxy(string host, int port)
        {
            return new SDCloneSplit_v10_Proxy(CreateBinding(), Address(CloneSplitPath, host, port));
        }
    }
}
