/*
 * Starts the service with the run's configuration and reads its private _engines list by
 * reflection to check that it made two engines, each limited to 4 open documents with a 20 minute
 * idle time. The Automation edition is licensed first so that engines run. The database is deleted
 * before and after the test so that no earlier state is picked up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Seagull.BarTender.PrintServer;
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
        [Fact]
        public void EachEngineTakesTheConfiguredOpenDocumentLimitAndIdleTime()
        {
            PrintSchedulerServiceTests.SetLicensedEdition("Automation");
            new PrintSchedulerDb().DeleteDatabase();
            var service = new PrintSchedulerService(false, IntPtr.Zero);
            try
            {
                service.Start();

                // Renaming _engines or changing its type breaks this lookup and cast.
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
                // Stop runs even after a failed assertion, so no engine outlives the test.
                service.Stop(100, true);
                new PrintSchedulerDb().DeleteDatabase();
            }
        }
    }
}
