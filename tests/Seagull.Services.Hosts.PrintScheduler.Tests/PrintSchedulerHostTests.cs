using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceProcess;
using Microsoft.Win32;
using Seagull.BtSystem.Support;
using Seagull.Services.Performance.Server;
using Seagull.Services.PrintScheduler.Contracts;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.Hosts.PrintScheduler.Tests
{
    /// <summary>
    /// The Windows service's WCF side, as its program starts it: the services on the loopback
    /// endpoints of the test configuration. The licence is written to a registry of the test
    /// process's own (Mono keeps the registry in the folder that MONO_REGISTRY_PATH names).
    /// One test opens the services: Mono does not run WCF and Entity Framework reliably in a
    /// process after an application domain that used them was unloaded.
    /// </summary>
    public class PrintSchedulerHostTests : IDisposable
    {
        private const string PrintSchedulerAddress = "http://127.0.0.1:18596/PrintScheduler";
        private const string PerformanceAddress = "http://127.0.0.1:18596/PrintSchedulerPerformance";

        static PrintSchedulerHostTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PrintSchedulerTestRegistry" + Process.GetCurrentProcess().Id));
        }

        public void Dispose()
        {
            new PrintSchedulerDb().DeleteDatabase();
        }

        private static void SetLicensedEdition(string edition)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                key.SetValue("Edition", edition);
            }
        }

        private static T Call<T>(string address, Func<T, object> call) where T : class
        {
            var factory = new ChannelFactory<T>(new BasicHttpBinding(), address);
            try
            {
                call(factory.CreateChannel());
                return null;
            }
            finally
            {
                factory.Abort();
                // The client closes its kept-alive connection first, so that the service's port is
                // free again as soon as the service stops.
                ServicePointManager.FindServicePoint(new Uri(address)).CloseConnectionGroup(null);
            }
        }

        [Fact]
        public void WindowsServiceStartServesPrintingAndPerformanceUntilStop()
        {
            string document = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".btw");
            File.WriteAllText(document, "<Document />");
            SetLicensedEdition("Automation");
            var service = new PrintSchedulerWCFService(string.Empty, new Dictionary<string, string> { { "PrintSchedulerPort", "18596" } });
            try
            {
                service.Start();

                Call<IPrintSchedulerService>(PrintSchedulerAddress, printScheduler => printScheduler.Print(document, "Dock", 2));
                string recordFile = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "PrintEngineStandIn")).Single(path => File.ReadAllText(path).Contains("Document: " + document));
                Assert.Contains("IdenticalCopiesOfLabel: 2", File.ReadAllText(recordFile));
                File.Delete(recordFile);

                FaultException<string> fault = Assert.Throws<FaultException<string>>(() => Call<IPerformanceService>(PerformanceAddress, performance => performance.GetCounterValue("No Such Category", "Engine Task Count", string.Empty)));
                Assert.Contains("No Such Category", fault.Message);
            }
            finally
            {
                service.Stop();
                File.Delete(document);
            }

            Assert.ThrowsAny<CommunicationException>(() => Call<IPrintSchedulerService>(PrintSchedulerAddress, printScheduler => printScheduler.Print(document, "Dock", 2)));
        }

        [Fact]
        public void InstallerNamesTheServiceAfterItsInstance()
        {
            string baseName = ServiceName(new PrintSchedulerInstaller(string.Empty));

            Assert.Equal(baseName, ServiceName(new PrintSchedulerInstaller("Service")));
            Assert.Equal(baseName + " (Lab)", ServiceName(new PrintSchedulerInstaller("Lab")));

            var installer = new PrintSchedulerInstaller("Lab");
            Assert.Equal(ServiceAccount.LocalSystem, installer.Installers.OfType<ServiceProcessInstaller>().Single().Account);
            Assert.Equal(ServiceStartMode.Automatic, installer.Installers.OfType<ServiceInstaller>().Single().StartType);
        }

        private static string ServiceName(PrintSchedulerInstaller installer)
        {
            return installer.Installers.OfType<ServiceInstaller>().Single().ServiceName;
        }
    }
}
