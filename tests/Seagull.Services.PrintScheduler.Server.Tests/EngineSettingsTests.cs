using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Seagull.BarTender.PrintServer;
using Seagull.BtSystem.Support;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.PrintScheduler.Server.Tests
{
    /// <summary>
    /// The settings of the configuration file's "PrintSchedulerServiceSettings" section as the
    /// started service hands them to its engines.
    /// </summary>
    public class EngineSettingsTests
    {
        static EngineSettingsTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PrintSchedulerTestRegistry" + Process.GetCurrentProcess().Id));
        }

        [Fact]
        public void EachEngineTakesTheConfiguredOpenDocumentLimitAndIdleTime()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BarTenderLicensingRegistryInfo.RegistryPath))
            {
                key.SetValue("Edition", "Automation");
            }
            new PrintSchedulerDb().DeleteDatabase();
            var service = new PrintSchedulerService(false, IntPtr.Zero);
            try
            {
                service.Start();

                var engines = (List<TaskManager>)typeof(PrintSchedulerService).GetField("_engines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
                Assert.Equal(2, engines.Count);
                Assert.All(engines, engine =>
                {
                    Assert.Equal(4, engine.MaximumOpenDocuments);
                    Assert.Equal(20, engine.DocumentIdleMinutes);
                });
            }
            finally
            {
                service.Stop(100, true);
                new PrintSchedulerDb().DeleteDatabase();
            }
        }
    }
}
