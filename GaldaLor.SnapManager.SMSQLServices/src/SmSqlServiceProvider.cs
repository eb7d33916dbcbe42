/*
 * Builds WCF client proxies over net.tcp to two services on a named server and relays
 * server-pushed notifications to local subscribers. The constructor creates a duplex proxy whose
 * single channel object is exposed through several interface fields, then a one-way request proxy
 * on a separate port. The duplex proxy registers this object as its callback target, so server
 * calls to NotifyClient become OnNotifyEvent raises. Dispose unsubscribes, aborts the duplex
 * channel and closes the other one. A separate helper reads a port string from the registry, using
 * "808" when no usable value exists.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMSQLServices;
using GaldaLor.SnapManager.FSRServices;
using System.ServiceProcess;
using System.Xml;
using System.ServiceModel.Description;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Multiple concurrency without a synchronization context lets callbacks run concurrently on
    /// pool threads rather than a UI thread, so OnNotifyEvent handlers must marshal to any UI
    /// thread themselves.
    /// </summary>
    [
        System.ServiceModel.CallbackBehavior(
            ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple,
            UseSynchronizationContext = false)
    ]
    public class SmSqlServiceProvider : ISMSQLNotifyCallback, IDisposable
    {
        /// <summary>
        /// After InitializeSmSqlServiceChannel these eight fields all reference the same proxy
        /// object, so a fault on one faults them all.
        /// </summary>
        public ISMSQLService service;
        public ISMSQLBackup backup;
        public ISMSQLRestore restore;
        public ISMSQLConfigure config;
        public ISMSQLVerify verify;
        public ISMSQLDelete delete;
        public ISMSQLAdmin admin;
        public ISMSQLNotify notify;
        public IFractSpaceReserve fsr;
        public event NotifyEventHandler OnNotifyEvent;
        public string serverName;
        /// <summary>
        /// Read only while building the endpoint in the constructor, so changing it afterwards
        /// affects only later calls to InitializeSmSqlServiceChannel.
        /// </summary>
        public string servicePort = "808";
        // Mono cannot share a port between listeners, so the FSR service has its own.
        public string fsrServicePort = "8810";
		/// <summary>
		/// These hold the proxies cast to IChannel so their State can be checked without an
		/// operation call.
		/// </summary>
		public System.ServiceModel.Channels.IChannel smSqlServiceChannel;
		public System.ServiceModel.Channels.IChannel fsrServiceChannel;
        public bool bDisposed = false;

        public SmSqlServiceProvider(string _serverName)
        {
            serverName = _serverName;
            InitializeSmSqlServiceChannel();
			InitializeFSRServiceChannel();
        }

        public void InitializeSmSqlServiceChannel()
        {
            // The endpoint identity expects the service to authenticate under this SPN, for
            // example "smsql_config/DBHOST1" for server "DBHOST1".
            string spnName = String.Format("smsql_config/{0}", serverName);
            NetTcpBinding binding = new NetTcpBinding();
            string baseAddress = "net.tcp://" + serverName + ":" + servicePort + "/GaldaLorServices/SMSQLServices/";
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            // An unlimited receive timeout keeps the duplex session from closing while idle
            // between callbacks; the 48-hour send timeout (172800 seconds) covers long-running
            // operations.
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = new TimeSpan(48, 0, 0);
            binding.OpenTimeout = new TimeSpan(0, 30, 0);
            binding.CloseTimeout = new TimeSpan(0, 30, 0);
            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
            readerQuotas.MaxArrayLength = int.MaxValue;
            readerQuotas.MaxBytesPerRead = int.MaxValue;
            readerQuotas.MaxDepth = int.MaxValue;
            readerQuotas.MaxNameTableCharCount = int.MaxValue;
            readerQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas = readerQuotas;
            EndpointAddress endpointAddress = new EndpointAddress(new Uri(baseAddress + "Service"),
                System.ServiceModel.EndpointIdentity.CreateSpnIdentity(spnName));
            // Passing this as the InstanceContext routes server-initiated callbacks to
            // NotifyClient on this instance.
            DuplexChannelFactory<ISMSQLService> myFactory = new DuplexChannelFactory<ISMSQLService>(new System.ServiceModel.InstanceContext(this), binding, endpointAddress);

            if (myFactory != null && myFactory.Endpoint != null && myFactory.Endpoint.Contract != null)
            {
                // Behaviors must be set before CreateChannel, which opens the factory; after that,
                // description changes no longer take effect.
                SetDataContractSerializerBehavior(myFactory.Endpoint.Contract);
            }

            service = myFactory.CreateChannel();
			smSqlServiceChannel = (System.ServiceModel.Channels.IChannel)service;

            backup = service;
            restore = service;
            config = service;
            verify = service;
            delete = service;
            admin = service;
            notify = service;
            // Subscribe is the first call on the channel, so it opens the connection here, and any
            // connection failure propagates out of the constructor.
            notify.Subscribe();

        }

        /// <summary>
        /// True when no channel exists or it is faulted; a faulted channel cannot be reused, so a
        /// new proxy needs InitializeSmSqlServiceChannel again.
        /// </summary>
        public bool IsSmSqlChannelFaulted()
        {
			return (smSqlServiceChannel == null || smSqlServiceChannel.State == System.ServiceModel.CommunicationState.Faulted);
        }

        public void InitializeFSRServiceChannel()
        {
            // Errors here are written to the console and leave fsr and fsrServiceChannel as they
            // were (null on first construction), so the constructor still completes.
            try
            {
                string spnName = String.Format("FSR_config/{0}", serverName);
                NetTcpBinding FSRbinding = new NetTcpBinding();
                string FSRBaseAddress = "net.tcp://" + serverName + ":" + fsrServicePort + "/GaldaLorServices/FSRServices/";
                FSRbinding.MaxReceivedMessageSize = int.MaxValue;
                FSRbinding.MaxBufferSize = int.MaxValue;
                FSRbinding.ReceiveTimeout = TimeSpan.MaxValue;
                FSRbinding.SendTimeout = new TimeSpan(48, 0, 0);
                FSRbinding.OpenTimeout = new TimeSpan(0, 30, 0);
                FSRbinding.CloseTimeout = new TimeSpan(0, 30, 0);
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = int.MaxValue;
                readerQuotas.MaxBytesPerRead = int.MaxValue;
                readerQuotas.MaxDepth = int.MaxValue;
                readerQuotas.MaxNameTableCharCount = int.MaxValue;
                readerQuotas.MaxStringContentLength = int.MaxValue;
                FSRbinding.ReaderQuotas = readerQuotas;
                EndpointAddress FSRendpointAddress = new EndpointAddress(new Uri(FSRBaseAddress + "FSR_Service"),
                System.ServiceModel.EndpointIdentity.CreateSpnIdentity(spnName));
                // A plain ChannelFactory with no callback instance, because this service only
                // answers requests.
                ChannelFactory<IFractSpaceReserve> FSRFactory = new ChannelFactory<IFractSpaceReserve>(FSRbinding, FSRendpointAddress);

                if (FSRFactory != null && FSRFactory.Endpoint != null && FSRFactory.Endpoint.Contract != null)
                {
                    SetDataContractSerializerBehavior(FSRFactory.Endpoint.Contract);
                }

                fsr = FSRFactory.CreateChannel();

				fsrServiceChannel = (System.ServiceModel.Channels.IChannel)fsr;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ConnectToFSRService Ex: {0}", ex.Message);
            }
        }

        /// <summary>
        /// bDisposed makes repeat calls do nothing; the finally sets it even when shutdown throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                try
                {
                    if (!(bDisposed))
                    {
                        // Unsubscribe the notification service
                        if (notify != null)
                        {
                            notify.Unsubscribe();
                        }
                        System.ServiceModel.IClientChannel smSqlChannel = (System.ServiceModel.IClientChannel)service;
                        if (smSqlChannel != null)
                        {
                            // Mono holds a duplex channel's Close for about a minute; after
                            // Unsubscribe nothing is left to flush, so the channel is aborted.
                            smSqlChannel.Abort();
                        }

                        // Close, unlike Abort, waits for a graceful shutdown of this non-duplex
                        // channel.
                        System.ServiceModel.IClientChannel svcFSRChannel = (System.ServiceModel.IClientChannel)fsr;
                        if (svcFSRChannel != null)
                        {
                            svcFSRChannel.Close();
                        }
                    }
            	}
            	catch (Exception)
            	{
                }
            	catch
            	{
                }
            }

            finally
            {
                bDisposed = true;
            }
        }

        #region ISMSQLNotifyCallback Members

        /// <summary>
        /// Each exception from building the message or from a handler is caught, so none propagates
        /// back into WCF's callback dispatch.
        /// </summary>
        public void NotifyClient(string msg, int hr, int type)
        {
            try
            {
                SmNotifyMessage pMessage = new SmNotifyMessage();
                pMessage.wszText = msg;
                // In the default unchecked context a negative hr wraps around, for example -1
                // becomes 4294967295.
                pMessage.hrResult = (uint)hr;

                if(OnNotifyEvent != null)
                {
                    OnNotifyEvent(type, pMessage);    
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// An existing serializer behavior has its MaxItemsInObjectGraph raised in place; an
        /// operation without one gets a new behavior with that limit, so every operation ends at
        /// int.MaxValue. A failure on one operation is caught and the loop moves to the next.
        /// </summary>
        public static void SetDataContractSerializerBehavior(ContractDescription contractDescription)
        {
            try
            {
                if (contractDescription != null &&
                    contractDescription.Operations != null)
                {
                    foreach (OperationDescription od in contractDescription.Operations)
                    {
                        try
                        {
                            if (od != null && od.Behaviors != null)
                            {
                                bool bBehaviorExists = od.Behaviors.Contains(typeof(DataContractSerializerOperationBehavior));

                                if (bBehaviorExists)
                                {
                                    DataContractSerializerOperationBehavior serializer =
                                        od.Behaviors[typeof(DataContractSerializerOperationBehavior)] as DataContractSerializerOperationBehavior;

                                    if (serializer != null)
                                    {
                                        serializer.MaxItemsInObjectGraph = int.MaxValue;
                                    }
                                }
                                else
                                {
                                    DataContractSerializerOperationBehavior serializer =
                                        new DataContractSerializerOperationBehavior(od);
                                    serializer.MaxItemsInObjectGraph = int.MaxValue;
                                    od.Behaviors.Add(serializer);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            catch
            {
            }
        }
    }

    public class SMSQLServiceProxyHelper
    {
        /// <summary>
        /// The key is opened under HKEY_LOCAL_MACHINE.
        /// </summary>
        public static String _portKey = @"SOFTWARE\Network Appliance\SnapManager for SQL\Server";
        public static String _portValueName = "ServicePort";
        public static String _portDefault = "808";

        /// <summary>
        /// Returns the default for a missing key, a missing or non-string value, an empty string,
        /// or any exception; for example, a DWORD value of 809 is stored as an int, not a string,
        /// so "808" is returned.
        /// </summary>
        public static String ReadPortValueFromRegistry()
        {
            try
            {
                Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey key = reg.OpenSubKey(_portKey);
                if (key == null)
                    return _portDefault;
                Object port = key.GetValue(_portValueName);
                if ((port == null) || (!(port is String)))
                    return _portDefault;
                String portNum = port as String;
                if (String.IsNullOrEmpty(portNum))
                    return _portDefault;
                return portNum;
            }
            catch (Exception)
            {
                return _portDefault;
            }
        }
    }

    /// <summary>
    /// type is passed through unchanged from NotifyClient, and msg carries the text and result
    /// code.
    /// </summary>
    public delegate void NotifyEventHandler(int type, SmNotifyMessage msg); 
}
