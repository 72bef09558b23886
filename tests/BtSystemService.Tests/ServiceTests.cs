using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Seagull.BtSystem.Server;
using Xunit;

namespace Seagull.BtSystem.Tests
{
    /// <summary>
    /// The system service as the service control manager starts and stops it, and a remote client
    /// of its data service.
    /// </summary>
    public class ServiceTests
    {
        class ControlledService : Service
        {
            public void Start() { OnStart(new string[0]); }

            public void Halt() { OnStop(); }
        }

        [Fact]
        public void WhileRunningTheServicePublishesItsDataServiceOverTcpWithTheConfiguredOptions()
        {
            var options = new XmlDataService { Database = { ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=SysDb;User ID=u;Password=p;Connect Timeout=2" } };
            options.Settings.TcpPortDataService = 52160;
            options.Settings.DataServiceSingleton = "TestDataService";
            ServiceProperties.Instance.FileName = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(ServiceProperties.Instance.FileName, XmlDataService.Serialize(options));
            IDictionary clientProperties = new Hashtable { { "name", "test client" }, { "secure", true } };
            ChannelServices.RegisterChannel(new TcpClientChannel(clientProperties, null), false);
            var service = new ControlledService();

            service.Start();
            try
            {
                var dataService = (DataService)Activator.GetObject(typeof(DataService), "tcp://localhost:52160/TestDataService");
                string error = null;
                Assert.False(dataService.GetSystemData().CanConnect(ref error, null));
                Assert.False(string.IsNullOrEmpty(error));
                XmlDataService served = XmlDataService.Deserialize(dataService.GetServerProperties().GetServiceProperties(false, 1, null));
                Assert.Equal(options.Database.ConnectionString, served.Database.ConnectionString);
            }
            finally
            {
                service.Halt();
            }

            Assert.Equal(ServerState.States.Stopping, ServerState.State);
            Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", 52160));
        }
    }
}
