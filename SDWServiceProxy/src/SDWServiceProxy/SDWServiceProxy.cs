using System;
using SM;
using System.Diagnostics;
using System.ComponentModel;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Xml.Serialization;
using System.Xml;


namespace SDWServiceProxy
{
    public abstract class SmClientChannelBase
    {
        public string server = string.Empty;
        public abstract void OpenServiceChannel();
        public abstract void CloseServiceChannel();
        public static string DefaultTCPPort = "808";

        protected SmClientChannelBase(string svr)
        {
            server = svr;
            try
            {
                bool ServiceIsRunning = false;

                ServiceController[] services = ServiceController.GetServices(svr);
                foreach (ServiceController service in services)
                {
                    if ((service.ServiceName == "SWSvc") && (service.Status == ServiceControllerStatus.Running))
                    {
                        ServiceIsRunning = true;
                        break;
                    }
                }

                if (!ServiceIsRunning)
                {
                    ServiceController sc = new ServiceController("SWSvc", svr);
                    if (sc != null)
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                    }
                }
                   
            }
            catch(Exception e)
            {
                string.Concat("Starting the SnapDrive service components thrown exception, Reason:- ", e.Message);
            }
        }

        public static void SetSmDataContractSerializerBehavior(System.ServiceModel.Description.ContractDescription contractDescription)
        {
            try
            {
                if ((contractDescription == null) || (contractDescription.Operations == null))
                {
                    return;
                }

                foreach (OperationDescription op in contractDescription.Operations)
                {
                    try
                    {
                        if ((op == null) || (op.Behaviors == null))
                        {
                            continue;
                        }

                        bool behaviorFound = op.Behaviors.Contains(typeof(DataContractSerializerOperationBehavior));
                        if (behaviorFound)
                        {
                            DataContractSerializerOperationBehavior dataContractSerializerOperationBehavior = op.Behaviors[typeof(DataContractSerializerOperationBehavior)] as DataContractSerializerOperationBehavior;
                            if (dataContractSerializerOperationBehavior == null)
                            {
                                continue; // something is wrong
                            }

                            dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = int.MaxValue;
                        }
                        else // if the attribute doesn't exist then create a new one
                        {
                            DataContractSerializerOperationBehavior dataContractSerializerOperationBehavior = new DataContractSerializerOperationBehavior(op);
                            dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = int.MaxValue;
                            op.Behaviors.Add(dataContractSerializerOperationBehavior);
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
            catch (Exception)
            {
            }
            catch
            {
            }
        }
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDDatasetServiceClient : SmClientChannelBase, IDisposable
    {
        InstanceContext context;
        ChannelFactory<SDDatasetServiceChannel> channelFactory;
        public SDDatasetServiceChannel channel;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDDatasetServiceClient(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDDataset Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDAPIDatasetService/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDDataset/v_10", server, URIConstant.portno() /*808*/)),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                channelFactory = new ChannelFactory<SDDatasetServiceChannel>(m_Binding, endpointAddress);
                //Impersonation Support
                channelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                channelFactory.Open();
                channel = channelFactory.CreateChannel();
                channel.OperationTimeout = TimeSpan.MaxValue;
                channel.Open();
            }
            catch (Exception ex)
            {
                string s = System.String.Format("An error occurred while connecting to the SnapDrive Dataset Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);

            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (channelFactory != null)
                {
                    channelFactory.Close();
                    channelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An error occurred while closing the channel to the SnapDrive Dataset Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }


        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDDatasetServiceClient_12 : SmClientChannelBase, IDisposable
    {
        InstanceContext context;
        ChannelFactory<SDDatasetServiceChannel_12> channelFactory;
        public SDDatasetServiceChannel_12 channel;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDDatasetServiceClient_12(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDDataset Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDAPIDatasetService/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDDataset/v_1_2", server, URIConstant.portno() /*808*/)),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                channelFactory = new ChannelFactory<SDDatasetServiceChannel_12>(m_Binding, endpointAddress);
                //Impersonation Support
                channelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                channelFactory.Open();
                channel = channelFactory.CreateChannel();
                channel.OperationTimeout = TimeSpan.MaxValue;
                channel.Open();
            }
            catch (Exception ex)
            {
                string s = System.String.Format("An error occurred while connecting to the SnapDrive Dataset Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);

            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (channelFactory != null)
                {
                    channelFactory.Close();
                    channelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An error occurred while closing the channel to the SnapDrive Dataset Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }


        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDDiscovery_v10ServiceClient : SmClientChannelBase, IDisposable
    {
        InstanceContext context;
        ChannelFactory<SDDiscovery_v10ServiceChannel> channelFactory;
        public SDDiscovery_v10ServiceChannel channel;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDDiscovery_v10ServiceClient(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDDiscovery Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDAPIDiscoveryService/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDDiscovery/v_10", server, URIConstant.portno() /*808*/)),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                channelFactory = new ChannelFactory<SDDiscovery_v10ServiceChannel>(m_Binding, endpointAddress);
                //Impersonation Support
                channelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                channelFactory.Open();
                channel = channelFactory.CreateChannel();
                channel.OperationTimeout = TimeSpan.MaxValue;
                channel.Open();
            }
            catch (Exception ex)
            {
                string s = System.String.Format("An Error occured while connecting to the Snap Drive Discovery Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);
            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (channelFactory != null)
                {
                    channelFactory.Close();
                    channelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An Error occured while closing the channel to the Snap Drive Discovery Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }

        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDProvisionServiceClient : SmClientChannelBase, SDDRInterfaces.SDProvision_DeprecatedCallback, IDisposable
    {
        InstanceContext context;
        DuplexChannelFactory<SDProvisionServiceChannel> duplexChannelFactory;
        public SDProvisionServiceChannel channel;

        public event SDProvisionNotificationDelegate eventProvisionNotification;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDProvisionServiceClient(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDProvision Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDProvision_DR/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDProvision_DR", server, URIConstant.portno() /*808*/)),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                duplexChannelFactory = new DuplexChannelFactory<SDProvisionServiceChannel>((object)this, m_Binding, endpointAddress);

                //Impersonation Support
                duplexChannelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                duplexChannelFactory.Open();

                       channel = duplexChannelFactory.CreateChannel();
                       channel.OperationTimeout = TimeSpan.MaxValue;
                       channel.Open();                
            }
            catch (Exception ex)
            {
                string s = System.String.Format("An Error occured while connecting to the Snap Drive Provisioning Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);
            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (duplexChannelFactory != null)
                {
                    duplexChannelFactory.Close();
                    duplexChannelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An Error occured while closing the channel to the Snap Drive Provisioning Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }

        #region ISDProvision_DeprecatedCallback Members

        public void SDProvisionNotification(SDDRInterfaces.SDProvisionNotification request)
        {
            try
            {
                if (eventProvisionNotification != null)
                {
                    eventProvisionNotification(request);
                }
            }
            catch (Exception exp)
            {

            }
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDSnapMirrorServiceClient : SmClientChannelBase, SDWServiceProxy.SDSnapRemote_10.SDSnapRemote_v10Callback, IDisposable
    {
        InstanceContext context;
        DuplexChannelFactory<SDSnapMirrorServiceChannel> duplexChannelFactory;
        public SDSnapMirrorServiceChannel channel;

        public event SDSnapmirrorNotificationDelegate eventSnapMirrorNotification;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDSnapMirrorServiceClient(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDSnapMirror Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDAPISnapRemoteService/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_10", server, URIConstant.portno())),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                duplexChannelFactory = new DuplexChannelFactory<SDSnapMirrorServiceChannel>((object)this, m_Binding, endpointAddress);

                //Impersonation Support
                duplexChannelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                duplexChannelFactory.Open();


                        channel = duplexChannelFactory.CreateChannel();
                        channel.OperationTimeout = TimeSpan.MaxValue;
                        channel.Open();
                    

            }
            catch (Exception ex)
            {
                string s = System.String.Format("An Error occured while connecting to the Snap Drive SnapMirror Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);
            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (duplexChannelFactory != null)
                {
                    duplexChannelFactory.Close();
                    duplexChannelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An Error occured while closing the channel to the Snap Drive SnapMirror Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }

        #region ISDSnapRemote_v10Callback Members

        public void SDSnapmirrorNotification(SDSnapRemote_10.SDSnapmirrorNotification request)
        {
            try
            {
                if (eventSnapMirrorNotification != null)
                {
                    eventSnapMirrorNotification(request);
                }
            }
            catch (Exception exp)
            {

            }
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SDSnapshotServiceClient : SmClientChannelBase, IDisposable
    {
        InstanceContext context;
        ChannelFactory<SDSnapshotServiceChannel> channelFactory;
        public SDSnapshotServiceChannel channel;

        // Flag: Has Dispose already been called?
        protected bool bDisposed = false;

        public SDSnapshotServiceClient(string /*IP or name*/ svr) : base(svr)
        {
            OpenServiceChannel();
        }

        /// <summary>
        /// Opens the connection to the SDSnapshot Service based on parameters set at the client's constructor
        /// </summary>
        public override void OpenServiceChannel()
        {
            try
            {
                context = new InstanceContext(this);
                string spn = string.Format("SDSnapshot_DR/{0}", server);

                EndpointAddress endpointAddress = new EndpointAddress(new Uri(string.Format("net.tcp://{0}:{1}/SnapDrive/SDSnapshot_DR", server, URIConstant.portno() /*808*/)),
                    EndpointIdentity.CreateSpnIdentity(spn));

                NetTcpBinding m_Binding = new NetTcpBinding();
                m_Binding.ReceiveTimeout = TimeSpan.MaxValue;
                m_Binding.SendTimeout = TimeSpan.MaxValue;
                if (m_Binding.ReliableSession != null) m_Binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                m_Binding.MaxReceivedMessageSize = Int32.MaxValue;
                m_Binding.MaxBufferSize = Int32.MaxValue;
                XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
                readerQuotas.MaxArrayLength = Int32.MaxValue;
                readerQuotas.MaxBytesPerRead = Int32.MaxValue;
                readerQuotas.MaxDepth = Int32.MaxValue;
                readerQuotas.MaxNameTableCharCount = Int32.MaxValue;
                readerQuotas.MaxStringContentLength = Int32.MaxValue;
                m_Binding.ReaderQuotas = readerQuotas;

                channelFactory = new ChannelFactory<SDSnapshotServiceChannel>(m_Binding, endpointAddress);

                //Impersonation Support
                channelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
                channelFactory.Open();
                channel = channelFactory.CreateChannel();
                channel.OperationTimeout = TimeSpan.MaxValue;
                channel.Open();
            }
            catch (Exception ex)
            {
                string s = System.String.Format("An Error occured while connecting to the Snap Drive SnapShot Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(ex);
                result.Message = s + result.Message;
                throw (result);
            }
        }

        public override void CloseServiceChannel()
        {
            try
            {
                if (channelFactory != null)
                {
                    channelFactory.Close();
                    channelFactory = null;
                }

                if (channel != null)
                {
                    channel.Close();
                    channel = null;
                }
            }
            catch (Exception exc)
            {
                string s1 = System.String.Format("An Error occured while closing the channel to the Snap Drive SnapShot Service instance on machine {0}.\n", server);
                SmResult result = new SmResult(exc);
                result.Message = s1 + result.Message;
            }
        }

        #region IDisposable members

        public void Dispose()
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!bDisposed)
                {
                    CloseServiceChannel();
                }
            }
            catch (Exception exp)
            {

            }
            finally
            {
                // Note disposing has been done.
                bDisposed = true;
            }
        }

        #endregion
    }
}

#pragma warning restore 1591

namespace SDWServiceProxy
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
    public partial class VersionInfo {

        #region Fields

        private uint majorVersionField;

        private bool majorVersionFieldSpecified;

        private uint minorVersionField;

        private bool minorVersionFieldSpecified;

        private uint subMinorVersionField;

        private bool subMinorVersionFieldSpecified;

        private uint buildNumberField;

        private bool buildNumberFieldSpecified;

        private string buildNameField;
        #endregion

        #region Properties
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public uint MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MajorVersionSpecified {
            get {
                return this.majorVersionFieldSpecified;
            }
            set {
                this.majorVersionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public uint MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinorVersionSpecified {
            get {
                return this.minorVersionFieldSpecified;
            }
            set {
                this.minorVersionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public uint SubMinorVersion {
            get {
                return this.subMinorVersionField;
            }
            set {
                this.subMinorVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubMinorVersionSpecified {
            get {
                return this.subMinorVersionFieldSpecified;
            }
            set {
                this.subMinorVersionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public uint BuildNumber {
            get {
                return this.buildNumberField;
            }
            set {
                this.buildNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BuildNumberSpecified {
            get {
                return this.buildNumberFieldSpecified;
            }
            set {
                this.buildNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string BuildName {
            get {
                return this.buildNameField;
            }
            set {
                this.buildNameField = value;
            }
        }

        #endregion
        
        #region Constructors
        public VersionInfo(
            ) {
        }
        #endregion
    }
}
