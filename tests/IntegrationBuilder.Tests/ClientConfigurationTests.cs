using System;
using System.Configuration;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using Seagull.Services.StorageSite.Client;
using Xunit;

namespace IntegrationBuilder.Tests
{
    /// <summary>
    /// The WCF clients the builder creates by endpoint configuration, from its configuration file
    /// (008's App.config, which this test assembly runs with).
    /// </summary>
    public class ClientConfigurationTests
    {
        [Fact]
        public void TheStorageAccountVaultDialsTheStorageSiteOfTheSystemService()
        {
            // Where the system service (001) serves the storage site.
            var systemService = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = "BtSystemService.exe.config" }, ConfigurationUserLevel.None);
            var services = (ServicesSection)systemService.GetSection("system.serviceModel/services");
            var served = services.Services["Seagull.Services.StorageSite.Server.CloudAccountStorageService"].Endpoints.Cast<ServiceEndpointElement>().Single();
            var clients = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            var client = clients.Endpoints.Cast<ChannelEndpointElement>().Single(endpoint => endpoint.Contract == served.Contract);
            Assert.Equal(served.Address, client.Address);
            Assert.Equal(served.Binding, client.Binding);

            // In a domain of its own with the builder's configuration, as the program has it: Mono
            // finds the configured contract by the types of the loaded assemblies, which the WPF
            // assemblies loaded in this domain cannot give.
            AppDomain.CreateDomain("Vault", null, AppDomain.CurrentDomain.SetupInformation).DoCallBack(ReadAccounts);
        }

        /// <summary>
        /// As the account pages create the vault: it answers while the system service runs, and
        /// else cannot connect (EndpointNotFoundException; on Mono, net.tcp reports the refused socket).
        /// </summary>
        private static void ReadAccounts()
        {
            try
            {
                Assert.NotNull(new CloudAccountVault { UseCaching = false }.GetAllAccounts());
            }
            catch (Exception ex) when (ex is EndpointNotFoundException || ex is SocketException)
            {
            }
        }
    }
}
