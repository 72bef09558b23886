/*
 * Checks which submitted print jobs the print events monitor follows, by reading the counter lines
 * the performance publisher writes to the log. Each test first installs service options through
 * Options.Use. It then sends that publisher's log output to an in-memory target and only then
 * builds the monitor, so the lines in Logs come from the job added in the test. The monitor is
 * disposed at the end of each test by its using block.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    /// <summary>
    /// Following submitted print jobs. The printer monitor is not installed here: its stand-in
    /// reports so for the computer of each followed job. The monitor's counters, published to the
    /// log, show which jobs it follows.
    /// </summary>
    [Collection("ServiceProperties")]
    public class PrintEventsMonitorTests
    {
        static MemoryTarget CaptureCounters()
        {
            var memory = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            // The rule matches only the logger named with PerformancePublisher's full type name,
            // so the memory target holds counter lines and nothing else.
            config.AddRule(NLog.LogLevel.Trace, NLog.LogLevel.Fatal, memory, typeof(PerformancePublisher).FullName);
            // Assigning a new configuration replaces the previous one, so each test starts with an
            // empty Logs list.
            LogManager.Configuration = config;
            return memory;
        }

        static XmlDataService Settings(bool listen, string ignoredModel = null)
        {
            var options = new XmlDataService { Database = { ConnectionString = Options.Unreachable } };
            options.Settings.PerformancePublish = true;
            options.Settings.EnableDalListener = listen;
            // With no model given, the ignore list is left as the settings' default.
            if (ignoredModel != null)
                options.Settings.IgnoreStatusPrinters = new[] { new DataServiceSettingsPrinter { ModelName = ignoredModel } };
            return options;
        }

        /// <summary>
        /// The job is followed both for a local printer name and for a printer named by a network
        /// share path.
        /// </summary>
        [Theory]
        [InlineData("Label Printer")]
        [InlineData(@"\\srv\Label Printer")]
        public void AJobIsFollowedUntilTheMonitorOfItsComputerFails(string printerName)
        {
            // The listener is on and no model is ignored, so the job qualifies to be followed.
            Options.Use(Settings(true));
            MemoryTarget counters = CaptureCounters();

            using (var monitor = new PrintEventsMonitor(new JobThreadManager()))
            {
                monitor.AddPrintJob(printerName, "Model 1", "USB001", 7, Guid.NewGuid());

                // The first counter line is already there when AddPrintJob returns, counting the
                // one new printer and job.
                Assert.Equal("Thread 0: 1 printers and 1 print jobs followed", counters.Logs.First());
                Stopwatch watch = Stopwatch.StartNew();
                // The second line arrives later on another thread; the loop polls every 50 ms for
                // up to 10 seconds, and on timeout Last still returns the first line, so the
                // assertion below fails.
                while (counters.Logs.Count < 2 && watch.Elapsed < TimeSpan.FromSeconds(10))
                    Thread.Sleep(50);
                Assert.Equal("Thread 0: 0 printers and 0 print jobs followed", counters.Logs.Last());
            }
        }

        /// <summary>
        /// Each case breaks exactly one condition for following a job: the model is on the ignore
        /// list, the port is a PDF file pattern, or the listener is off.
        /// </summary>
        [Theory]
        [InlineData(true, "MODEL 1", "USB001")]
        [InlineData(true, null, "C:\\out\\*.pdf")]
        [InlineData(false, null, "USB001")]
        public void JobsOfIgnoredModelsOrPdfPortsOrWithTheListenerOffAreNotFollowed(bool listen, string ignoredModel, string port)
        {
            Options.Use(Settings(listen, ignoredModel));
            MemoryTarget counters = CaptureCounters();

            using (var monitor = new PrintEventsMonitor(new JobThreadManager()))
            {
                monitor.AddPrintJob("Label Printer", "Model 1", port, 7, Guid.NewGuid());

                // An ignored model matches even though its case differs from the job's model; in
                // no case is any counter line written.
                Assert.Empty(counters.Logs);
            }
        }
    }
}
