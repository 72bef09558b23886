/*
 * Covers the system service in two ways. The first test starts it in the same process through a
 * subclass that calls its protected start and stop hooks. Before that, it writes a settings file
 * with a chosen remoting port and singleton name, and reaches the data service over .NET remoting
 * TCP. The second test runs the real executable under mono-service and calls its WCF endpoints and
 * its default remoting endpoint. Both tests change process-wide or machine-wide state:
 * ServiceProperties.Instance.FileName, registered remoting channels and a shared accounts file,
 * which the second test restores.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Security;
using System.ServiceModel;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Seagull.BtSystem.Server;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.StorageSite.Contracts;
using Xunit;

namespace Seagull.BtSystem.Tests
{
    /// <summary>
    /// The system service as the service control manager starts and stops it, and a remote client
    /// of its data service; run by mono-service, the WCF endpoints of its configuration file.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Subclassed only to reach the protected OnStart and OnStop, the way the service control
        /// manager calls them.
        /// </summary>
        class ControlledService : Service
        {
            public void Start() { OnStart(new string[0]); }

            public void Halt() { OnStop(); }
        }

        /// <summary>
        /// An object of the client's own, which goes to the service by reference.
        /// </summary>
        class ClientObject : MarshalByRefObject
        {
        }

        [Fact]
        public void WhileRunningTheServicePublishesItsDataServiceOverTcpWithTheConfiguredOptions()
        {
            // The connection string points at port 1 on loopback with a two-second connect
            // timeout, so CanConnect fails quickly and returns an error text.
            var options = new XmlDataService { Database = { ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=SysDb;User ID=u;Password=p;Connect Timeout=2" } };
            options.Settings.TcpPortDataService = 52160;
            options.Settings.DataServiceSingleton = "TestDataService";
            // A unique temp path, set before the options are written and before Start, so the
            // service reads these options.
            ServiceProperties.Instance.FileName = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(ServiceProperties.Instance.FileName, XmlDataService.Serialize(options));
            IDictionary clientProperties = new Hashtable { { "name", "test client" }, { "secure", true } };
            // A named client channel with "secure" set to true, so calls use the secured TCP
            // remoting protocol.
            ChannelServices.RegisterChannel(new TcpClientChannel(clientProperties, null), false);
            var service = new ControlledService();

            service.Start();
            try
            {
                // GetObject only builds a proxy; nothing connects until the first call through it.
                var dataService = (DataService)Activator.GetObject(typeof(DataService), "tcp://localhost:52160/TestDataService");
                string error = null;
                Assert.False(dataService.GetSystemData().CanConnect(ref error, null));
                Assert.False(string.IsNullOrEmpty(error));
                // The served properties come back as serialized XML; reading them back and
                // comparing the connection string shows the service used the file written above.
                XmlDataService served = XmlDataService.Deserialize(dataService.GetServerProperties().GetServiceProperties(false, 1, null));
                Assert.Equal(options.Database.ConnectionString, served.Database.ConnectionString);
            }
            finally
            {
                service.Halt();
            }

            // After OnStop the state is Stopping, and the remoting port must no longer accept
            // connections.
            Assert.Equal(ServerState.States.Stopping, ServerState.State);
            Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", 52160));
        }

        [Fact]
        public void RunAsAServiceItOpensTheEndpointsOfItsConfigurationFileAndItsDataServiceTakesPlainValuesButNoObjectOfTheClientByReference()
        {
            // This accounts file is shared by the whole machine: its contents are saved first and
            // restored in the finally block, or the file is deleted if it did not exist.
            string accounts = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "Services", "CloudStorage", "Accounts.xml");
            string saved = File.Exists(accounts) ? File.ReadAllText(accounts) : null;
            string arguments = string.Format("--no-daemon -d:{0} -l:{1} BtSystemService.exe", AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock"));
            Process service = Process.Start(new ProcessStartInfo("mono-service", arguments) { UseShellExecute = false });
            try
            {
                var messaging = new ChannelFactory<IMessagingService>(new NetTcpBinding(), "net.tcp://localhost:8550/Integration/Messaging");
                // The subscriber address names port 1, where nothing listens; the test needs only
                // a non-empty subscription ID back.
                Assert.NotEqual(Guid.Empty, WhenOpen(() => messaging.CreateChannel().Subscribe(new SubscribeRequest { Address = "net.tcp://localhost:1/Watcher" })).SubscriptionID);
                var storageSite = new ChannelFactory<ICloudAccountStorageService>(new NetTcpBinding(), "net.tcp://localhost:8553/StorageSite");
                Assert.False(WhenOpen(() => storageSite.CreateChannel().GetCloudAccounts(new GetStorageAccountsRequest())).Error);
                // A default DataServiceSettings supplies the port and singleton name to reach, so
                // the service is expected to publish at its defaults.
                var settings = new DataServiceSettings();
                // The channel name differs from the first test's "test client", because remoting
                // refuses a second channel with a name already registered in the process.
                ChannelServices.RegisterChannel(new TcpClientChannel(new Hashtable { { "name", "service client" }, { "secure", true } }, null), false);
                var dataService = (DataService)Activator.GetObject(typeof(DataService), string.Format("tcp://localhost:{0}/{1}", settings.TcpPortDataService, settings.DataServiceSingleton));
                IServerProperties properties = WhenOpen(() => dataService.GetServerProperties());
                Assert.Equal(settings.TcpPortDataService, XmlDataService.Deserialize(properties.GetServiceProperties(false, 1, null)).Settings.TcpPortDataService);
                // The same call works with plain values, but handing over a client
                // MarshalByRefObject must fail with SecurityException.
                Assert.Throws<SecurityException>(() => properties.GetServiceProperties(false, 1, new ClientObject()));
            }
            finally
            {
                // Stops the service by sending SIGTERM through kill, then waits up to 30 seconds
                // for the process to exit.
                Process.Start(new ProcessStartInfo("kill", "-TERM " + service.Id) { UseShellExecute = false }).WaitForExit();
                service.WaitForExit(30000);
                if (saved == null)
                {
                    File.Delete(accounts);
                }
                else
                {
                    File.WriteAllText(accounts, saved);
                }
            }
        }

        /// <summary>
        /// The call once the service listens (it opens its endpoints within a minute).
        /// </summary>
        private static T WhenOpen<T>(Func<T> call)
        {
            // The exception filter catches only while tries is below 60. Tries 0 to 59 each sleep
            // one second and retry, and a failure on try 60 reaches the caller. Any other
            // exception type is never retried.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    return call();
                }
                catch (Exception ex) when ((ex is EndpointNotFoundException || ex is SocketException) && tries < 60)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
    }
}
