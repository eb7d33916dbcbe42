// Channel types, notification delegates, the service port and the error type that the channel
// clients in SDWServiceProxy.cs use.
namespace SDWServiceProxy
{
    using System.Configuration;
    using System.ServiceModel;

    public interface SDDatasetServiceChannel : SDWServiceProxy.SDDataset_10.SDDataset_v10, IClientChannel
    {
    }

    public interface SDDatasetServiceChannel_12 : SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12.SDDataset_v1_2, IClientChannel
    {
    }

    public interface SDDiscovery_v10ServiceChannel : SDDiscovery_v10, IClientChannel
    {
    }

    public interface SDProvisionServiceChannel : SDDRInterfaces.SDProvision_Deprecated, IClientChannel
    {
    }

    public interface SDSnapMirrorServiceChannel : SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_v10, IClientChannel
    {
    }

    public interface SDSnapshotServiceChannel : SDDRInterfaces.SDSnapshot_Deprecated, IClientChannel
    {
    }

    public delegate void SDProvisionNotificationDelegate(SDDRInterfaces.SDProvisionNotification request);

    public delegate void SDSnapmirrorNotificationDelegate(SDWServiceProxy.SDSnapRemote_10.SDSnapmirrorNotification request);

    /// <summary>
    /// The port of the storage service. It is read from the environment variable SMSQL_STORAGE_PORT,
    /// else from the appSettings key of the same name of the calling program, else DefaultPort.
    /// </summary>
    public static class URIConstant
    {
        public const string PortSetting = "SMSQL_STORAGE_PORT";

        // The storage stand-in's default; 808 belongs to the SMSQL service on this machine.
        public const string DefaultPort = "18808";

        public static string portno()
        {
            string port = System.Environment.GetEnvironmentVariable(PortSetting);
            if (string.IsNullOrEmpty(port))
            {
                port = ConfigurationManager.AppSettings[PortSetting];
            }
            return string.IsNullOrEmpty(port) ? DefaultPort : port;
        }
    }
}

namespace SM
{
    using System;

    /// <summary>
    /// Error raised by the channel clients; it carries the cause and a message the client extends.
    /// </summary>
    [Serializable]
    public class SmResult : Exception
    {
        private string m_message;

        public SmResult(Exception ex)
            : base(ex == null ? string.Empty : ex.Message, ex)
        {
            m_message = (ex == null) ? string.Empty : ex.Message;
        }

        public new string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }
    }
}
