/*
 * Checks the console's status models and the converter they share. SystemServiceStatusModel polls
 * a system service in the background: the test starts it, waits for the first poll and cancels in
 * finally, so no poll outlives the test. SystemDbStatusModel reads its database options from a
 * file. It reports not configured while the file is absent, and after a connection string is
 * written and the model is restarted it reports a connection failure with a message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Seagull.Administration.Common.Models;
using Seagull.Administration.Common.ValueConverters;
using Xunit;

namespace Seagull.Administration.Common.Tests
{
    public class StatusModelTests
    {
        [Fact]
        public void ServiceStatusStartsPollingAndAnAbsentServiceIsNotInstalled()
        {
            var model = new SystemServiceStatusModel();
            try
            {
                // IsStarted is already true after construction, before Start is called.
                Assert.True(model.IsStarted);
                // The first poll runs at once. The service is not on this computer (and Mono's
                // service controller cannot tell, which ends the run), so it stays not installed.
                var run = model.Start();
                // SpinUntil gives up after 1000 ms without failing the test, so the status asserts
                // that follow decide the result.
                SpinWait.SpinUntil(() => run.IsCompleted, 1000);

                Assert.Equal(SystemServiceStatus.NotInstalled, model.Status);
                Assert.False(model.IsInstalled);
                Assert.False(model.IsRunning);
            }
            finally
            {
                // Cancelling in finally stops polling even when an assert fails, and afterwards
                // IsStarted reads false.
                model.Cancel();
            }

            Assert.False(model.IsStarted);
        }

        [Fact]
        public void ServiceControllerStatesMapToTheirServiceStatus()
        {
            var converter = new ServiceControllerStatusToSystemServiceStatusConverter();
            var expected = new Dictionary<ServiceControllerStatus, SystemServiceStatus>
            {
                { ServiceControllerStatus.ContinuePending, SystemServiceStatus.ContinuePending },
                { ServiceControllerStatus.Paused, SystemServiceStatus.Paused },
                { ServiceControllerStatus.PausePending, SystemServiceStatus.PausePending },
                { ServiceControllerStatus.Running, SystemServiceStatus.Running },
                { ServiceControllerStatus.StartPending, SystemServiceStatus.StartPending },
                { ServiceControllerStatus.Stopped, SystemServiceStatus.Stopped },
                { ServiceControllerStatus.StopPending, SystemServiceStatus.StopPending },
            };

            foreach (var pair in expected)
            {
                // Convert returns object, so each expected value is compared boxed; every state
                // maps to the status of the same name.
                Assert.Equal(pair.Value, converter.Convert(pair.Key, typeof(SystemServiceStatus), null, null));
            }

            // A null input maps to NotInstalled.
            Assert.Equal(SystemServiceStatus.NotInstalled, converter.Convert(null, typeof(SystemServiceStatus), null, null));
        }

        [Fact]
        public void DatabaseWithoutOptionsIsNotConfiguredAndAnUnreachableOneIsAConnectionFailure()
        {
            // A fresh GUID path, not yet created, so the model first finds no options.
            var optionsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var model = new SystemDbStatusModel(null, optionsFile);
            try
            {
                // The model updates in the background, so the test waits up to 5000 ms for both
                // the status and IsConfigured to settle.
                Assert.True(SpinWait.SpinUntil(() => model.Status == SystemDatabaseStatus.SystemDbNotConfigured && !model.IsConfigured, 5000));
                Assert.False(model.IsConnected);
                Assert.False(model.IsServiceRunning);

                // Nothing listens on port 1 of this computer.
                File.WriteAllText(optionsFile, "<DataService><Database><ConnectionString>Data Source=127.0.0.1,1;Initial Catalog=BtSystem;Integrated Security=True</ConnectionString></Database></DataService>");
                // Cancel followed by Start makes the model read the options file again, now with a
                // connection string.
                model.Cancel();
                model.Start();

                // The 30000 ms limit leaves time for the connection attempt to fail.
                Assert.True(SpinWait.SpinUntil(() => model.Status == SystemDatabaseStatus.SystemDbConnectionFailure, 30000));
                Assert.True(model.IsConfigured);
                Assert.False(model.IsConnected);
                // The failure carries a message, not just the status.
                Assert.False(string.IsNullOrEmpty(model.ConnectionErrorMessage));
            }
            finally
            {
                model.Cancel();
                File.Delete(optionsFile);
            }
        }
    }
}
