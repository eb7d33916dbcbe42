/*
 * Builds WCF duplex channel factories for client endpoints described in an SMConfiguration. One of
 * the Init overloads stores the configuration, either an already initialized object or one loaded
 * from a file path. CreateDuplexChannelFactory then looks up a named client endpoint and picks a
 * binding type from the endpoint's binding name. It copies settings from the matching binding
 * configuration element onto a new binding through the AssignBindingSettings overloads, and
 * creates the factory for the endpoint's absolute URI. Each overload copies reader quotas through
 * SetXmlDictionaryReaderQuotas. Any failure while creating the factory is traced and turns into a
 * null return, so callers must check the result.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace SMFW
{
/// <summary>SMServiceModelConfiguration class. </summary>
/// <remarks>
///  This is a factory class to generate 
///    System.ServiceModel.DuplexChannelFactory 
/// Notice channel factory is essential for WCF development: 
/// It initializes the resources used by the channel stack to build a service model channel.
/// ...front loading work to be done once that is amortized across all channels created from that channel factory.
/// Once created, a channel factory can manufacture channels of a particular service contract, 
/// type of communication (request/reply, duplex and so on), type of security (Windows, Transport, and so on), 
/// and transport-level encoding and transmission protocols (such as Message Transmission Optimization Mechanism (MTOM) over HTTP).
/// </remarks>
public class ServiceModelChannelFactory
{
	/// <summary>
	/// Source of the endpoint and binding elements. It stays null until an Init overload succeeds,
	/// and IsInit and Configuration report that state.
	/// </summary>
	private SMConfiguration m_serviceModelConfiguration;
		
	/// <summary>Default Constructor</summary>
	public ServiceModelChannelFactory()
	{}
	/// <summary>Intialize data reference using provided configuration data</summary>
	public void Init(SMConfiguration  configuration)
	{
		// Only a non-null configuration whose IsInit is true is accepted. Otherwise an
		// ArgumentException is thrown and any configuration stored earlier stays in place.
		if (configuration != null && configuration.IsInit )
		{
			m_serviceModelConfiguration = configuration;
		}
		else
		{
			throw new System.ArgumentException("No configuration object or configuration object is not initialized", "config");
		}

	}

	/// <summary>Initialize data using the provided SnapManager configuration file</summary>
	/// <param name="applicationConfigurationFile">SnapManager configuration file</param>
	public void Init(string applicationConfigurationFile)
	{
		// The loaded configuration is stored only after its Init returns. If loading the file
		// throws, the exception is rethrown and the field keeps its previous value, which is null
		// on a fresh instance.
		try
		{
		SMConfiguration configuration = new SMConfiguration() ;
		configuration.Init(applicationConfigurationFile);

		m_serviceModelConfiguration = configuration;
		}
		catch (Exception e)
		{
			throw e;
		}
	}


	/// <summary>create the DuplexChannelFactory object</summary>
	public System.ServiceModel.DuplexChannelFactory<TChannel> CreateDuplexChannelFactory<TChannel>(InstanceContext callbackInstance, string endpointConfigurationName)
	{
		// Returned as null when the endpoint lookup yields null or when any step inside the try
		// throws.
		System.ServiceModel.DuplexChannelFactory<TChannel> duplexChannelFactory = null;
		// An endpoint that names no binding configuration gets its binding type's defaults. This
		// stays null when the binding name matches none of the branches below, or when the named
		// binding configuration is not found. The factory is then still constructed, with a null
		// binding.
		Binding binding = null;
		// Every exception in this block is caught and traced instead of propagating. That includes
		// the NullReferenceException raised when neither Init overload has stored a configuration.
		try
		{
			//Configure the client connection point
			ChannelEndpointElement endpointElement = m_serviceModelConfiguration.GetServiceModelClientChannelEndpoint(endpointConfigurationName);

			// A null endpoint element skips all binding work, so the method returns null without
			// creating a factory.
			if (endpointElement != null)
			{
				// configure the binding which depend on the binding type
				if (endpointElement.Binding.ToLower() == "basichttpbinding")
				{
					// Each branch follows the same pattern. If the named binding element is found,
					// a new binding gets that element's settings. If the endpoint names no binding
					// configuration, a binding with the type's defaults is used. If a name is
					// given but the lookup returns null, binding stays null.
					BasicHttpBinding basicHttpBinding = null;
					// The binding element is looked up by the endpoint's BindingConfiguration
					// name, which can be empty when the endpoint names no configuration.
					BasicHttpBindingElement basicHttpBindingElement = m_serviceModelConfiguration.GetServiceModelBasicHttpBinding(endpointElement.BindingConfiguration);

					if (basicHttpBindingElement != null)
					{
						// The binding is created fresh and filled in by the matching
						// AssignBindingSettings overload before it is assigned to binding, so a
						// throw during the copy leaves binding null and the catch below handles
						// it.
						basicHttpBinding = new BasicHttpBinding();
						AssignBindingSettings(basicHttpBinding, basicHttpBindingElement);
						binding = basicHttpBinding;
					}
					else if (String.IsNullOrEmpty(endpointElement.BindingConfiguration))
					{
						// Reached only when the endpoint names no binding configuration, so
						// BasicHttpBinding defaults apply unchanged.
						binding = new BasicHttpBinding();
					}
				}
				else if (endpointElement.Binding.ToLower() == "wshttpbinding")
				{
					WSHttpBinding wsHttpBinding = null;
					// Same three-way choice as the basic HTTP branch, using the WSHttpBinding
					// overload of AssignBindingSettings.
					WSHttpBindingElement wsHttpBindingElement = m_serviceModelConfiguration.GetServiceModelWSHttpBinding(endpointElement.BindingConfiguration);
						
					if (wsHttpBindingElement != null)
					{
						wsHttpBinding = new WSHttpBinding();
						AssignBindingSettings(wsHttpBinding, wsHttpBindingElement);
						binding = wsHttpBinding;
					}
					else if (String.IsNullOrEmpty(endpointElement.BindingConfiguration))
					{
						binding = new WSHttpBinding();
					}
				}
				else if (endpointElement.Binding.ToLower() == "wsdualhttpbinding")
				{
					// Same pattern for the dual HTTP binding. Its overload copies reliable session
					// timeout and ordering but not Enabled.
					WSDualHttpBinding wsDualHttpBinding = null;
					WSDualHttpBindingElement wsDualHttpBindingElement = m_serviceModelConfiguration.GetServiceModelWSDualHttpBinding(endpointElement.BindingConfiguration);

					if (wsDualHttpBindingElement != null)
					{
						wsDualHttpBinding = new WSDualHttpBinding();
						AssignBindingSettings(wsDualHttpBinding, wsDualHttpBindingElement);
						binding = wsDualHttpBinding;
					}
					else if (String.IsNullOrEmpty(endpointElement.BindingConfiguration))
					{
						binding = new WSDualHttpBinding();
					}
				}
				else if (endpointElement.Binding.ToLower() == "wsfederationhttpbinding")
				{
					// Same pattern for the federation binding. Its overload copies only
					// Security.Mode among the security settings.
					WSFederationHttpBinding wsFederationHttpBinding = null;
					WSFederationHttpBindingElement wsFederationHttpBindingElement = m_serviceModelConfiguration.GetServiceModelWSFederationHttpBinding(endpointElement.BindingConfiguration);

					if (wsFederationHttpBindingElement != null)
					{
						wsFederationHttpBinding = new WSFederationHttpBinding();
						AssignBindingSettings(wsFederationHttpBinding, wsFederationHttpBindingElement);
						binding = wsFederationHttpBinding;
					}
					else if (String.IsNullOrEmpty(endpointElement.BindingConfiguration))
					{
						binding = new WSFederationHttpBinding();
					}
				}
				else if (endpointElement.Binding.ToLower() == "nettcpbinding")
				{
					// Same pattern for the TCP binding. Its overload also copies TCP-specific
					// settings such as ListenBacklog, MaxConnections and PortSharingEnabled.
					NetTcpBinding netTcpBinding = null;
					NetTcpBindingElement netTcpBindingElement = m_serviceModelConfiguration.GetServiceModelNetTcpBinding(endpointElement.BindingConfiguration);
						
					if (netTcpBindingElement != null)
					{
						netTcpBinding = new NetTcpBinding();
						AssignBindingSettings(netTcpBinding, netTcpBindingElement);
						binding = netTcpBinding;
					}
					else if (String.IsNullOrEmpty(endpointElement.BindingConfiguration))
					{
						binding = new NetTcpBinding();
					}
				}

				// Of the endpoint element, only Binding, BindingConfiguration and Address are used
				// here. The callback instance receives the duplex calls coming back from the
				// service.
				duplexChannelFactory = new DuplexChannelFactory<TChannel>(callbackInstance, binding, endpointElement.Address.AbsoluteUri);
			}
		}
		catch (System.Exception e)
		{
			// The trace line holds the full exception text, the component name and the message.
			// The exception is not rethrown, so the caller only sees a null result.
			System.Diagnostics.Trace.WriteLine(string.Format("Exception {0} occurred in component {1} with error message: {2}", e.ToString(), "SMFW::ServiceModelChannelFactory::CreateDuplexChannelFactory", e.Message));
		}
		// The result is null, or a factory that has been constructed but not opened.
		return duplexChannelFactory;
	}

	/// <summary>
	/// The configuration stored by Init. It is null until an Init overload has succeeded.
	/// </summary>
	public SMConfiguration Configuration
	{
		get
		{
			return m_serviceModelConfiguration;
		}
	}

	public bool IsInit
	{
		get
		{
			// True once either Init overload has stored a configuration. The object passed to the
			// first Init overload has already been checked for IsInit.
			return (m_serviceModelConfiguration != null) ? true : false;
		}
	}

	/// <summary>Helper method to add setting to netTcpBinding object</summary>
	protected void AssignBindingSettings(NetTcpBinding ntTcpBinding, NetTcpBindingElement vetTcpBindingElement)
	{
		// Both arguments are required, and a null one throws ArgumentException before any setting
		// is copied.
		if (ntTcpBinding == null)
		{
			throw new System.ArgumentException("No netTcpBinding object", "netTcpBinding");
		}

		if (vetTcpBindingElement == null)
		{
			throw new System.ArgumentException("No netTcpBindingElement object", "netTcpBindingElement");
		}

		// Scalar settings are copied one by one. Any element property not listed here keeps the
		// new binding's default value.
		ntTcpBinding.CloseTimeout = vetTcpBindingElement.CloseTimeout;
		ntTcpBinding.HostNameComparisonMode = vetTcpBindingElement.HostNameComparisonMode;
		ntTcpBinding.ListenBacklog = vetTcpBindingElement.ListenBacklog;
		ntTcpBinding.MaxBufferPoolSize = vetTcpBindingElement.MaxBufferPoolSize;
		ntTcpBinding.MaxBufferSize = vetTcpBindingElement.MaxBufferSize;
		ntTcpBinding.MaxConnections = vetTcpBindingElement.MaxConnections;
		ntTcpBinding.MaxReceivedMessageSize = vetTcpBindingElement.MaxReceivedMessageSize;
		ntTcpBinding.OpenTimeout = vetTcpBindingElement.OpenTimeout;
		ntTcpBinding.PortSharingEnabled = vetTcpBindingElement.PortSharingEnabled;
		ntTcpBinding.ReceiveTimeout = vetTcpBindingElement.ReceiveTimeout;
		ntTcpBinding.SendTimeout = vetTcpBindingElement.SendTimeout;
		ntTcpBinding.TransactionFlow = vetTcpBindingElement.TransactionFlow;
		ntTcpBinding.TransactionProtocol = vetTcpBindingElement.TransactionProtocol;
		ntTcpBinding.TransferMode = vetTcpBindingElement.TransferMode;

		// Assign Reader Quotas setting
		SetXmlDictionaryReaderQuotas(ntTcpBinding.ReaderQuotas, vetTcpBindingElement.ReaderQuotas);

		// assign Reliable session setting
		if (ntTcpBinding.ReliableSession != null)
		{
			// The null check applies only to the binding's ReliableSession. The element's
			// ReliableSession is read without a check.
			ntTcpBinding.ReliableSession.InactivityTimeout = vetTcpBindingElement.ReliableSession.InactivityTimeout;
			ntTcpBinding.ReliableSession.Ordered = vetTcpBindingElement.ReliableSession.Ordered;
			ntTcpBinding.ReliableSession.Enabled = vetTcpBindingElement.ReliableSession.Enabled;
		}

		// assign the security setting
		ntTcpBinding.Security.Mode = vetTcpBindingElement.Security.Mode;
		// Besides Mode, only the message credential type and the algorithm suite are copied.
		// Transport-level security settings keep the binding's defaults.
		ntTcpBinding.Security.Message.ClientCredentialType = vetTcpBindingElement.Security.Message.ClientCredentialType;
		ntTcpBinding.Security.Message.AlgorithmSuite = vetTcpBindingElement.Security.Message.AlgorithmSuite;
	}

	/// <summary>Helper method to add setting to wsFederationHttpBinding object</summary>
	protected void AssignBindingSettings(WSFederationHttpBinding wsFederationHttpBinding, WSFederationHttpBindingElement wsFederationHttpBindingElement)
	{
		// Both arguments are required, and a null one throws ArgumentException before any setting
		// is copied.
		if (wsFederationHttpBinding == null)
		{
			throw new System.ArgumentException("No wsFederationHttpBinding object", "wsFederationHttpBinding");
		}

		if (wsFederationHttpBindingElement == null)
		{
			throw new System.ArgumentException("No wsFederationHttpBindingElement object", "wsFederationHttpBindingElement");
		}

		// This overload also copies the privacy notice settings. It ends by copying only
		// Security.Mode, so federation message security settings keep their defaults.
		wsFederationHttpBinding.BypassProxyOnLocal = wsFederationHttpBindingElement.BypassProxyOnLocal;
		wsFederationHttpBinding.CloseTimeout = wsFederationHttpBindingElement.CloseTimeout;
		wsFederationHttpBinding.HostNameComparisonMode = wsFederationHttpBindingElement.HostNameComparisonMode;
		wsFederationHttpBinding.MaxBufferPoolSize = wsFederationHttpBindingElement.MaxBufferPoolSize;
		wsFederationHttpBinding.MaxReceivedMessageSize = wsFederationHttpBindingElement.MaxReceivedMessageSize;
		wsFederationHttpBinding.MessageEncoding = wsFederationHttpBindingElement.MessageEncoding;
		wsFederationHttpBinding.OpenTimeout = wsFederationHttpBindingElement.OpenTimeout;
		wsFederationHttpBinding.PrivacyNoticeAt = wsFederationHttpBindingElement.PrivacyNoticeAt;
		wsFederationHttpBinding.PrivacyNoticeVersion = wsFederationHttpBindingElement.PrivacyNoticeVersion;
		wsFederationHttpBinding.ProxyAddress = wsFederationHttpBindingElement.ProxyAddress;
		wsFederationHttpBinding.ReceiveTimeout = wsFederationHttpBindingElement.ReceiveTimeout;
		wsFederationHttpBinding.SendTimeout = wsFederationHttpBindingElement.SendTimeout;
		wsFederationHttpBinding.TextEncoding = wsFederationHttpBindingElement.TextEncoding;
		wsFederationHttpBinding.TransactionFlow = wsFederationHttpBindingElement.TransactionFlow;
		wsFederationHttpBinding.UseDefaultWebProxy = wsFederationHttpBindingElement.UseDefaultWebProxy;

		// assign Reliable session setting
		if (wsFederationHttpBinding.ReliableSession != null)
		{
			// Timeout, ordering and Enabled are copied only when the binding exposes a reliable
			// session object.
			wsFederationHttpBinding.ReliableSession.InactivityTimeout = wsFederationHttpBindingElement.ReliableSession.InactivityTimeout;
			wsFederationHttpBinding.ReliableSession.Ordered = wsFederationHttpBindingElement.ReliableSession.Ordered;
			wsFederationHttpBinding.ReliableSession.Enabled = wsFederationHttpBindingElement.ReliableSession.Enabled;
		}

		// Assign Reader Quotas setting
		SetXmlDictionaryReaderQuotas(wsFederationHttpBinding.ReaderQuotas, wsFederationHttpBindingElement.ReaderQuotas);

		// assign the security setting
		wsFederationHttpBinding.Security.Mode = wsFederationHttpBindingElement.Security.Mode;
	}

	/// <summary>Helper method to add setting to wsDualHttpBinding object</summary>
	protected void AssignBindingSettings(WSDualHttpBinding wsDualHttpBinding, WSDualHttpBindingElement wsDualHttpBindingElement)
	{
		// Both arguments are required, and a null one throws ArgumentException before any setting
		// is copied.
		if (wsDualHttpBinding == null)
		{
			throw new System.ArgumentException("No wsDualHttpBinding object", "wsDualHttpBinding");
		}

		if (wsDualHttpBindingElement == null)
		{
			throw new System.ArgumentException("No wsDualHttpBindingElement object", "wsDualHttpBindingElement");
		}

		// The copied settings are the HTTP, proxy, encoding, timeout and transaction settings.
		// Reader quotas, reliable session and message security follow below.
		wsDualHttpBinding.BypassProxyOnLocal = wsDualHttpBindingElement.BypassProxyOnLocal;
		wsDualHttpBinding.CloseTimeout = wsDualHttpBindingElement.CloseTimeout;
		wsDualHttpBinding.HostNameComparisonMode = wsDualHttpBindingElement.HostNameComparisonMode;
		wsDualHttpBinding.MaxBufferPoolSize = wsDualHttpBindingElement.MaxBufferPoolSize;
		wsDualHttpBinding.MaxReceivedMessageSize = wsDualHttpBindingElement.MaxReceivedMessageSize;
		wsDualHttpBinding.MessageEncoding = wsDualHttpBindingElement.MessageEncoding;
		wsDualHttpBinding.OpenTimeout = wsDualHttpBindingElement.OpenTimeout;
		wsDualHttpBinding.ProxyAddress = wsDualHttpBindingElement.ProxyAddress;
		wsDualHttpBinding.ReceiveTimeout = wsDualHttpBindingElement.ReceiveTimeout;
		wsDualHttpBinding.SendTimeout = wsDualHttpBindingElement.SendTimeout;
		wsDualHttpBinding.TransactionFlow = wsDualHttpBindingElement.TransactionFlow;
		wsDualHttpBinding.UseDefaultWebProxy = wsDualHttpBindingElement.UseDefaultWebProxy;

		// Assign Reader Quotas setting
		SetXmlDictionaryReaderQuotas(wsDualHttpBinding.ReaderQuotas, wsDualHttpBindingElement.ReaderQuotas);

		// assign Reliable session setting
		if (wsDualHttpBinding.ReliableSession != null)
		{
			// Only the inactivity timeout and ordering are copied here. The session's Enabled flag
			// keeps the binding's default.
			wsDualHttpBinding.ReliableSession.InactivityTimeout = wsDualHttpBindingElement.ReliableSession.InactivityTimeout;
			wsDualHttpBinding.ReliableSession.Ordered = wsDualHttpBindingElement.ReliableSession.Ordered;
		}

		// assign the security setting
		wsDualHttpBinding.Security.Mode = wsDualHttpBindingElement.Security.Mode;
		// Message security copies credential type, service credential negotiation and algorithm
		// suite, after Mode is set.
		wsDualHttpBinding.Security.Message.ClientCredentialType = wsDualHttpBindingElement.Security.Message.ClientCredentialType;
		wsDualHttpBinding.Security.Message.NegotiateServiceCredential = wsDualHttpBindingElement.Security.Message.NegotiateServiceCredential;
		wsDualHttpBinding.Security.Message.AlgorithmSuite = wsDualHttpBindingElement.Security.Message.AlgorithmSuite;
	}

	/// <summary>Helper method to add setting to WSHttpBinding object</summary>
	protected void AssignBindingSettings(WSHttpBinding wsHttpBinding, WSHttpBindingElement wsHttpBindingElement)
	{
		// Both arguments are required, and a null one throws ArgumentException before any setting
		// is copied.
		if (wsHttpBinding == null)
		{
			throw new System.ArgumentException("No wsHttpBinding object", "wsHttpBinding");
		}

		if (wsHttpBindingElement == null)
		{
			throw new System.ArgumentException("No wsHttpBindingElement object", "wsHttpBindingElement");
		}

		// Same scalar copy as the dual HTTP overload, plus AllowCookies.
		wsHttpBinding.AllowCookies = wsHttpBindingElement.AllowCookies;
		wsHttpBinding.BypassProxyOnLocal = wsHttpBindingElement.BypassProxyOnLocal;
		wsHttpBinding.CloseTimeout = wsHttpBindingElement.CloseTimeout;
		wsHttpBinding.HostNameComparisonMode = wsHttpBindingElement.HostNameComparisonMode;
		wsHttpBinding.MaxBufferPoolSize = wsHttpBindingElement.MaxBufferPoolSize;
		wsHttpBinding.MaxReceivedMessageSize = wsHttpBindingElement.MaxReceivedMessageSize;
		wsHttpBinding.MessageEncoding = wsHttpBindingElement.MessageEncoding;
		wsHttpBinding.OpenTimeout = wsHttpBindingElement.OpenTimeout;
		wsHttpBinding.ProxyAddress = wsHttpBindingElement.ProxyAddress;
		wsHttpBinding.ReceiveTimeout = wsHttpBindingElement.ReceiveTimeout;
		wsHttpBinding.SendTimeout = wsHttpBindingElement.SendTimeout;
		wsHttpBinding.TransactionFlow = wsHttpBindingElement.TransactionFlow;
		wsHttpBinding.UseDefaultWebProxy = wsHttpBindingElement.UseDefaultWebProxy;

		// Assign Reader Quotas setting
		SetXmlDictionaryReaderQuotas(wsHttpBinding.ReaderQuotas, wsHttpBindingElement.ReaderQuotas);

		// assign Reliable session setting
		if (wsHttpBinding.ReliableSession != null)
		{
			// Timeout, ordering and Enabled are copied only when the binding exposes a reliable
			// session object.
			wsHttpBinding.ReliableSession.InactivityTimeout = wsHttpBindingElement.ReliableSession.InactivityTimeout;
			wsHttpBinding.ReliableSession.Ordered = wsHttpBindingElement.ReliableSession.Ordered;
			wsHttpBinding.ReliableSession.Enabled = wsHttpBindingElement.ReliableSession.Enabled;
		}

		// assign the security setting
		wsHttpBinding.Security.Mode = wsHttpBindingElement.Security.Mode;
		// Message security copies credential type, service credential negotiation and algorithm
		// suite, after Mode is set.
		wsHttpBinding.Security.Message.ClientCredentialType = wsHttpBindingElement.Security.Message.ClientCredentialType;
		wsHttpBinding.Security.Message.NegotiateServiceCredential = wsHttpBindingElement.Security.Message.NegotiateServiceCredential;
		wsHttpBinding.Security.Message.AlgorithmSuite = wsHttpBindingElement.Security.Message.AlgorithmSuite;
	}

	/// <summary>Helper method to add setting to basicHttpBinding object</summary>
	protected void AssignBindingSettings(BasicHttpBinding basicHttpBinding, BasicHttpBindingElement basicHttpBindingElement)
	{
		// Both arguments are required, and a null one throws ArgumentException before any setting
		// is copied.
		if (basicHttpBinding == null)
		{
			throw new System.ArgumentException("No basicHttpBinding object", "basicHttpBinding");
		}

		if (basicHttpBindingElement == null)
		{
			throw new System.ArgumentException("No basicHttpBindingElement object", "basicHttpBindingElement");
		}

		// This overload also copies MaxBufferSize, TextEncoding and TransferMode. Reliable session
		// settings are not touched here.
		basicHttpBinding.AllowCookies = basicHttpBindingElement.AllowCookies;
		basicHttpBinding.BypassProxyOnLocal = basicHttpBindingElement.BypassProxyOnLocal;
		basicHttpBinding.CloseTimeout = basicHttpBindingElement.CloseTimeout;
		basicHttpBinding.HostNameComparisonMode = basicHttpBindingElement.HostNameComparisonMode;
		basicHttpBinding.MaxBufferPoolSize = basicHttpBindingElement.MaxBufferPoolSize;
		basicHttpBinding.MaxBufferSize = basicHttpBindingElement.MaxBufferSize;
		basicHttpBinding.MaxReceivedMessageSize = basicHttpBindingElement.MaxReceivedMessageSize;
		basicHttpBinding.MessageEncoding = basicHttpBindingElement.MessageEncoding;
		basicHttpBinding.OpenTimeout = basicHttpBindingElement.OpenTimeout;
		basicHttpBinding.ProxyAddress = basicHttpBindingElement.ProxyAddress;
		basicHttpBinding.ReceiveTimeout = basicHttpBindingElement.ReceiveTimeout;
		basicHttpBinding.SendTimeout = basicHttpBindingElement.SendTimeout;
		basicHttpBinding.TextEncoding = basicHttpBindingElement.TextEncoding;
		basicHttpBinding.TransferMode = basicHttpBindingElement.TransferMode;
		basicHttpBinding.UseDefaultWebProxy = basicHttpBindingElement.UseDefaultWebProxy;

		// Assign Reader Quotas setting
		SetXmlDictionaryReaderQuotas(basicHttpBinding.ReaderQuotas, basicHttpBindingElement.ReaderQuotas);

		// assign the security setting
		basicHttpBinding.Security.Mode = basicHttpBindingElement.Security.Mode;
		// Only Mode, the message credential type and the algorithm suite are copied for security.
		basicHttpBinding.Security.Message.ClientCredentialType = basicHttpBindingElement.Security.Message.ClientCredentialType;
		basicHttpBinding.Security.Message.AlgorithmSuite = basicHttpBindingElement.Security.Message.AlgorithmSuite;
	}

	/// <summary> set reader quotas </summary>
	protected void SetXmlDictionaryReaderQuotas(System.Xml.XmlDictionaryReaderQuotas readerQuotas, System.ServiceModel.Configuration.XmlDictionaryReaderQuotasElement readerQuotasElement)
	{
		// Both the binding's quotas and the element's quotas must be non-null. Otherwise an
		// ArgumentNullException without a parameter name is thrown, which the caller in
		// CreateDuplexChannelFactory catches and traces.
		if((readerQuotas != null) && (readerQuotasElement != null))
		{
			// Each quota is overwritten only when the element's value is greater than zero. For
			// example, a MaxArrayLength of 0 in the element leaves the binding's existing value,
			// while 65536 replaces it.
			if (readerQuotasElement.MaxArrayLength > 0)
				readerQuotas.MaxArrayLength = readerQuotasElement.MaxArrayLength;
			if(readerQuotasElement.MaxBytesPerRead > 0)
				readerQuotas.MaxBytesPerRead = readerQuotasElement.MaxBytesPerRead;
			if(readerQuotasElement.MaxDepth > 0)
				readerQuotas.MaxDepth = readerQuotasElement.MaxDepth;
			if(readerQuotasElement.MaxNameTableCharCount > 0)
				readerQuotas.MaxNameTableCharCount = readerQuotasElement.MaxNameTableCharCount;
			if(readerQuotasElement.MaxStringContentLength > 0)
				readerQuotas.MaxStringContentLength = readerQuotasElement.MaxStringContentLength;
		}
		else
		{
			// Reached when either quota object is null. The exception travels up through
			// AssignBindingSettings into the catch in CreateDuplexChannelFactory.
			throw new System.ArgumentNullException();
		}
	}
}
}
