/*
 * Writes a licence edition into the test's own registry, then starts the print scheduler under
 * mono-service with its own configuration file. It prints a small document through the print
 * scheduler endpoint and checks the record left in the PrintEngineStandIn folder of the temp
 * directory for the printer and copy count. It also checks that the performance endpoint reports
 * an unknown counter category as a fault. After sending the process SIGTERM, it checks that the
 * print endpoint no longer answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.Win32;
using Seagull.BtSystem.Support;
using Seagull.Services.Performance.Server;
using Seagull.Services.PrintScheduler.Contracts;
using Xunit;

namespace BtPrintScheduler.Tests
{
    /// <summary>
    /// The print scheduler program as mono-service runs it, with the endpoints of its own
    /// configuration file. The licence is written to a registry of the test's own (Mono keeps the
    /// registry in the folder that MONO_REGISTRY_PATH names), which the service inherits.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Both endpoints share one port and differ only by path.
        /// </summary>
        private const string PrintSchedulerAddress = "http://localhost:8560/PrintScheduler";
        private const string PerformanceAddress = "http://localhost:8560/PrintSchedulerPerformance";

        static ServiceTests()
        {
            // Set once, before any test touches the registry. The folder name includes this
            // process's id, so the service started from this process uses the same private
            // registry and no other test run shares it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PrintSchedulerTestRegistry" + Process.GetCurrentProcess().Id));
        }

        [Fact]
        public void RunAsAServiceItPrintsAtTheEndpointsOfItsConfigurationFileUntilStopped()
        {
            // The licence edition is written before the service starts, so the service can read it
            // at start.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                key.SetValue("Edition", "Automation");
            }
            string document = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".btw");
            // The document names the printer Shelf, which the record must report.
            File.WriteAllText(document, "<Label><PrintSetup PrinterName=\"Shelf\" /></Label>");
            string arguments = string.Format("--no-daemon -d:{0} -l:{1} BtPrintScheduler.exe", AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock"));
            Process service = Process.Start(new ProcessStartInfo("mono-service", arguments) { UseShellExecute = false });
            try
            {
                // Requests 2 identical copies, retrying until the service answers.
                WhenOpen(() => Call<IPrintSchedulerService>(PrintSchedulerAddress, printScheduler => printScheduler.Print(document, string.Empty, 2)));
                // Single fails if no record, or more than one, names this document. The record is
                // deleted after reading so later runs find only their own.
                string recordFile = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "PrintEngineStandIn")).Single(path => File.ReadAllText(path).Contains("Document: " + document));
                string record = File.ReadAllText(recordFile);
                File.Delete(recordFile);
                Assert.Contains("Printer: Shelf", record);
                Assert.Contains("IdenticalCopiesOfLabel: 2", record);

                // The unknown category comes back as a FaultException carrying a string, not as a
                // dropped connection.
                Assert.Throws<FaultException<string>>(() => Call<IPerformanceService>(PerformanceAddress, performance => performance.GetCounterValue("No Such Category", "Engine Task Count", string.Empty)));
            }
            finally
            {
                Process.Start(new ProcessStartInfo("kill", "-TERM " + service.Id) { UseShellExecute = false }).WaitForExit();
                service.WaitForExit(30000);
                File.Delete(document);
            }

            // After the stop, any communication failure counts, since the exact exception depends
            // on how the connection is refused.
            Assert.ThrowsAny<CommunicationException>(() => Call<IPrintSchedulerService>(PrintSchedulerAddress, printScheduler => printScheduler.Print(document, string.Empty, 2)));
        }

        /// <summary>
        /// Opens a channel for one call over basic HTTP and aborts the factory even when the call
        /// throws, so no channel stays open between calls.
        /// </summary>
        private static object Call<T>(string address, Func<T, object> call)
        {
            var factory = new ChannelFactory<T>(new BasicHttpBinding(), address);
            try
            {
                return call(factory.CreateChannel());
            }
            finally
            {
                factory.Abort();
            }
        }

        /// <summary>
        /// The call once the service listens and its engines run (within a minute).
        /// </summary>
        private static void WhenOpen(Action call)
        {
            // Retries only when the endpoint is not found or the call faults, once a second. When
            // tries reaches 60 the filter no longer matches, so the last exception reaches the
            // test.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    call();
                    return;
                }
                catch (Exception ex) when ((ex is EndpointNotFoundException || ex is FaultException) && tries < 60)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
    }
}
