/*
 * Checks that the queue client's duplex channel factory takes its endpoint address and binding
 * settings from the system.serviceModel section of a configuration file. FactoryFrom wraps the
 * given section in a full configuration document and writes it to a temp file. It loads that file
 * through SMConfiguration and ServiceModelChannelFactory, then asks for the endpoint named
 * SMSQLQueueService. Each test reads the results back off the factory's endpoint.
 */
using System.IO;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;
using SMFW;
using Xunit;

public class QueueClientConfigurationTests
{
    // The queue client's channel factory, from a config file holding this system.serviceModel section.
    static DuplexChannelFactory<ISMSQLQueueService> FactoryFrom(string serviceModel)
    {
        // A random file name gives each call its own config file, so parallel tests cannot read or
        // overwrite each other's settings.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
        File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <system.serviceModel>" + serviceModel + @"
  </system.serviceModel>
</configuration>");
        // The finally block deletes the file even when loading or factory creation throws, so the
        // assertions check only what the factory had already read.
        try
        {
            SMConfiguration configuration = new SMConfiguration();
            configuration.Init(file);
            ServiceModelChannelFactory factory = new ServiceModelChannelFactory();
            factory.Init(configuration);

            // The name argument picks the client endpoint element by its name attribute, and the
            // InstanceContext supplies the callback object that a duplex contract requires.
            return factory.CreateDuplexChannelFactory<ISMSQLQueueService>(new InstanceContext(new SmSqlJobClient()), "SMSQLQueueService");
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void TheQueueClientsEndpointAndBindingComeFromItsConfigFile()
    {
        DuplexChannelFactory<ISMSQLQueueService> channelFactory = FactoryFrom(@"
    <bindings>
      <netTcpBinding>
        <binding name=""queueBinding"" maxReceivedMessageSize=""1048576"">
          <security mode=""None"" />
        </binding>
      </netTcpBinding>
    </bindings>
    <client>
      <endpoint name=""SMSQLQueueService"" address=""net.tcp://localhost:8090/GaldaLorServices/SMSQLQueueService""
                binding=""netTcpBinding"" bindingConfiguration=""queueBinding""
                contract=""GaldaLor.SnapManager.SMSQLServices.ISMSQLQueueService"" />
    </client>");

        Assert.Equal("net.tcp://localhost:8090/GaldaLorServices/SMSQLQueueService", channelFactory.Endpoint.Address.Uri.AbsoluteUri);
        NetTcpBinding binding = Assert.IsType<NetTcpBinding>(channelFactory.Endpoint.Binding);
        Assert.Equal(SecurityMode.None, binding.Security.Mode);
        // 1048576 bytes is 1 MiB, the value set on queueBinding, so a match shows that the named
        // binding configuration was applied instead of the defaults.
        Assert.Equal(1048576, binding.MaxReceivedMessageSize);
    }

    [Fact]
    public void AnEndpointThatNamesNoBindingConfigurationGetsTheBindingsDefaults()
    {
        DuplexChannelFactory<ISMSQLQueueService> channelFactory = FactoryFrom(@"
    <client>
      <endpoint name=""SMSQLQueueService"" address=""net.tcp://localhost:8090/GaldaLorServices/SMSQLQueueService""
                binding=""netTcpBinding"" contract=""GaldaLor.SnapManager.SMSQLServices.ISMSQLQueueService"" />
    </client>");

        Assert.NotNull(channelFactory);
        // Comparing with a newly built NetTcpBinding keeps the test true whatever the default size
        // is.
        Assert.Equal(new NetTcpBinding().MaxReceivedMessageSize, Assert.IsType<NetTcpBinding>(channelFactory.Endpoint.Binding).MaxReceivedMessageSize);
    }
}
