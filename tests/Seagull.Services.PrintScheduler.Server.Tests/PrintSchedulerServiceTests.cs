/*
 * Runs the print scheduler service directly, checking that it prints only between Start and Stop,
 * runs no engine for an edition below Automation, and passes engine messages back in its faults.
 * Each test gets a new instance with its own document file and an empty database. Dispose stops
 * the service and removes both. SetLicensedEdition is shared with the other scheduler tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.Win32;
using Seagull.BtSystem.Support;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.PrintScheduler.Server.Tests
{
    /// <summary>
    /// The service as its host runs it: started, asked to print, stopped. The licence is written
    /// to a registry of the test process's own (Mono keeps the registry in the folder that
    /// MONO_REGISTRY_PATH names).
    /// </summary>
    public class PrintSchedulerServiceTests : IDisposable
    {
        private readonly string _document = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".btw");
        private readonly PrintSchedulerService _service = new PrintSchedulerService(false, IntPtr.Zero);

        static PrintSchedulerServiceTests()
        {
            // The static constructor runs before any member of this class is used, including
            // SetLicensedEdition when other test classes call it, so every licence write goes to
            // the per-process registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PrintSchedulerTestRegistry" + Process.GetCurrentProcess().Id));
        }

        public PrintSchedulerServiceTests()
        {
            File.WriteAllText(_document, "<Document />");
            new PrintSchedulerDb().DeleteDatabase();
        }

        public void Dispose()
        {
            // Stop is called even when the test never started the service or has already stopped
            // it.
            _service.Stop(100, true);
            File.Delete(_document);
            new PrintSchedulerDb().DeleteDatabase();
        }

        internal static void SetLicensedEdition(string edition)
        {
            // CreateSubKey opens the key or creates it, and the tests set Edition before calling
            // Start.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                key.SetValue("Edition", edition);
            }
        }

        /// <summary>
        /// The record the print engine stand-in wrote for the document; it is removed.
        /// </summary>
        private string TakePrintRecord()
        {
            // Single fails when the document has no record or more than one, so one Print must
            // leave exactly one.
            string file = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "PrintEngineStandIn")).Single(path => File.ReadAllText(path).Contains("Document: " + _document));
            string record = File.ReadAllText(file);
            File.Delete(file);
            return record;
        }

        [Fact]
        public void PrintsOnAnEngineOnceStartedAndRefusesOnceStopped()
        {
            SetLicensedEdition("Automation");
            // Before Start the service refuses with a fault mentioning stopping, just as it does
            // after Stop.
            Assert.Contains("stopping", Assert.Throws<FaultException<string>>(() => _service.Print(_document, "Shipping", 3)).Message);

            _service.Start();
            _service.Print(_document, "Shipping", 3);

            string record = TakePrintRecord();
            Assert.Contains("Printer: Shipping", record);
            Assert.Contains("IdenticalCopiesOfLabel: 3", record);

            _service.Stop(100, true);
            Assert.Contains("stopping", Assert.Throws<FaultException<string>>(() => _service.Print(_document, "Shipping", 3)).Message);
        }

        [Fact]
        public void EditionBelowAutomationRunsNoEngine()
        {
            SetLicensedEdition("Professional");
            _service.Start();

            FaultException<string> fault = Assert.Throws<FaultException<string>>(() => _service.Print(_document, "Shipping", 1));
            Assert.Contains("licensed edition", fault.Message);
            // No database file is created when no engine runs.
            Assert.False(File.Exists(PrintSchedulerDbConfigurationSingleton.Instance.DatabaseFilePath));
        }

        [Fact]
        public void FailedPrintAnswersWithTheEngineMessages()
        {
            SetLicensedEdition("Enterprise");
            _service.Start();
            // The document is removed after Start, so the engine is asked to print a file that
            // isn't there, and its message names the file.
            File.Delete(_document);

            FaultException<string> fault = Assert.Throws<FaultException<string>>(() => _service.Print(_document, "Shipping", 1));
            Assert.Contains("process a request", fault.Message);
            Assert.Contains(Path.GetFileName(_document), fault.Message);
        }
    }
}
