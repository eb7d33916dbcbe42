// Stand-in for the storage service: hosts, on loopback at the configured port, the endpoints that
// SDWServiceProxy's channel clients and the client SDK stand-in (stubs/SnapDrive) connect to. Mono
// cannot share a port between listeners, so every endpoint listens on the one base address
// net.tcp://127.0.0.1:<port>/SnapDrive and the endpoints are told apart by their addresses.
namespace StorageService
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ServiceModel;
    using System.Reflection;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Threading;
    using SnapDrive.Proxy;
    using DS = SDWServiceProxy.SDDataset_10;
    using DS12 = SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12;

    public class StorageServer : IDisposable
    {
        public const string PortSetting = "SMSQL_STORAGE_PORT";
        public const string DrivesRootSetting = "SMSQL_DRIVES_ROOT";
        public const string DataRootSetting = "SMSQL_STORAGE_DATA";

        private readonly List<ServiceHost> m_hosts = new List<ServiceHost>();

        public StorageModel Model { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// A setting: the environment variable, else the appSettings key of the same name.
        /// </summary>
        public static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? ConfigurationManager.AppSettings[name] : value;
        }

        public StorageServer(int port, string drivesRoot, string dataRoot)
        {
            Port = port;
            Model = new StorageModel(drivesRoot, dataRoot, Environment.MachineName);
        }

        private static NetTcpBinding Binding()
        {
            NetTcpBinding binding = new NetTcpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            return binding;
        }

        private ServiceHost Host(object service, params KeyValuePair<Type, string>[] endpoints)
        {
            ServiceHost host = new ServiceHost(service);
            // The broker keeps its channels open for its lifetime and never closes them; Mono's
            // default of 10 sessions would soon leave every further connection waiting.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = int.MaxValue, MaxConcurrentCalls = int.MaxValue, MaxConcurrentInstances = int.MaxValue });
            NetTcpBinding binding = Binding();
            // The loopback address itself: Mono listens on every interface for a host name.
            Uri listen = new Uri(string.Format("net.tcp://127.0.0.1:{0}/SnapDrive", Port));
            foreach (KeyValuePair<Type, string> endpoint in endpoints)
                host.AddServiceEndpoint(endpoint.Key, binding, string.Format("net.tcp://localhost:{0}/SnapDrive/{1}", Port, endpoint.Value), listen);
            m_hosts.Add(host);
            return host;
        }

        private static KeyValuePair<Type, string> At(Type contract, string path)
        {
            return new KeyValuePair<Type, string>(contract, path);
        }

        public void Start()
        {
            ServiceHost host = Host(new StorageOperations(Model),
                At(typeof(SDSnapshot_v1_1), "Snapshot"),
                At(typeof(SDSnapshot_v1_1), "SDSnapshot/v_1_1"),
                At(typeof(SDDiscovery_v10Channel), "Discovery"),
                At(typeof(SDDiscovery_v10Channel), "SDDiscovery/v_10"),
                At(typeof(SDSnapRemote_v1_3), "SnapshotRemote"),
                At(typeof(SDSnapRemote_v1_3), "SDSnapRemote/v_1_3"),
                At(typeof(SDAdmin_v10), "Admin"),
                At(typeof(SDAdmin_v10), "SDAdmin/v_10"),
                At(typeof(SDCloneSplit_v10), "CloneSplit"),
                At(typeof(DS.SDDataset_v10), "SDDataset/v_10"),
                At(typeof(DS12.SDDataset_v1_2), "SDDataset/v_1_2"));
            host.Open();
            // Mono's TCP listener loses a connection that it accepts before its first accept call
            // waits, so the server is ready only once each listener waits.
            foreach (ChannelDispatcherBase dispatcher in host.ChannelDispatchers)
            {
                object listener = dispatcher.Listener;
                FieldInfo inner;
                while ((inner = listener.GetType().GetField("inner_listener", BindingFlags.Instance | BindingFlags.NonPublic)) != null)
                    listener = inner.GetValue(listener);
                FieldInfo handles = listener.GetType().GetField("accept_handles", BindingFlags.Instance | BindingFlags.NonPublic);
                ICollection waiting = (handles == null) ? null : handles.GetValue(listener) as ICollection;
                for (int i = 0; waiting != null && waiting.Count == 0 && i < 250; i++)
                    Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            foreach (ServiceHost host in m_hosts)
            {
                try
                {
                    host.Close(TimeSpan.FromSeconds(5));
                }
                catch (Exception)
                {
                    host.Abort();
                }
            }
            m_hosts.Clear();
        }
    }
}
