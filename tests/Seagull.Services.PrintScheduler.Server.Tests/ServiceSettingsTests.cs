/*
 * Tests the print scheduler's service settings, where values stored in a settings database
 * override the defaults of the test configuration. The constructor and Dispose both delete that
 * database, so every test starts and ends without one. The tests write through the PrintEngine,
 * Cache and Recovery groups of one ServiceSettings and build a new ServiceSettings to see what was
 * stored. The expected defaults come from the test configuration: 2 print engines, idle time 20,
 * refresh time -1, restart delay 60000 ms and a document limit of 4.
 */
using System;
using System.IO;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.PrintScheduler.Server.Tests
{
    /// <summary>
    /// The settings as the service reads them: the test configuration's section gives the
    /// defaults, the settings database overrides them. Each test starts without a database.
    /// </summary>
    public class ServiceSettingsTests : IDisposable
    {
        public ServiceSettingsTests()
        {
            // xUnit creates a new instance for each test, so this deletion runs before every test.
            new PrintSchedulerDb().DeleteDatabase();
        }

        public void Dispose()
        {
            new PrintSchedulerDb().DeleteDatabase();
        }

        [Fact]
        public void DatabaseFileIsNamedAfterThePortOfTheServiceEndpoint()
        {
            string path = PrintSchedulerDbConfigurationSingleton.Instance.DatabaseFilePath;

            // The port of the service endpoint appears in brackets in the file name, which is
            // placed under Seagull/Services/Data.
            Assert.Equal("PrintSchedulerDb[18595].sdf", Path.GetFileName(path));
            Assert.EndsWith(Path.Combine("Seagull", "Services", "Data"), Path.GetDirectoryName(path));
        }

        [Fact]
        public void ConfiguredValuesHoldUntilValuesAreStoredInTheDatabase()
        {
            var settings = new ServiceSettings();
            Assert.NotNull(settings.ConfigurationSettings);
            Assert.Equal(2, settings.PrintEngine.NumberOfPrintEngines);
            Assert.Equal(20, settings.Cache.OpenDocumentIdleTime);
            Assert.False(settings.Recovery.TerminateAndRestartUnresponsivePrintEngine);

            // Each assignment is stored at once, as the ServiceSettings built afterwards reads
            // these values back without any save call.
            settings.PrintEngine.NumberOfPrintEngines = 3;
            settings.Cache.OpenDocumentLimit = 7;
            settings.Recovery.TerminateAndRestartUnresponsivePrintEngine = true;

            var reread = new ServiceSettings();
            Assert.Equal(3, reread.PrintEngine.NumberOfPrintEngines);
            Assert.Equal(7, reread.Cache.OpenDocumentLimit);
            Assert.True(reread.Recovery.TerminateAndRestartUnresponsivePrintEngine);
            // Columns never written keep reading the configured values.
            Assert.Equal(20, reread.Cache.OpenDocumentIdleTime);
            Assert.Equal(-1, reread.Cache.OpenDocumentRefreshTime);
            Assert.Equal(60000, reread.Recovery.TimeBeforeRestartMilliseconds);

            // With the database gone, the configured count of 2 is read again.
            new PrintSchedulerDb().DeleteDatabase();
            Assert.Equal(2, new ServiceSettings().PrintEngine.NumberOfPrintEngines);
        }

        [Fact]
        public void OutOfRangeValuesAreStoredAsTheConfiguredDefault()
        {
            var settings = new ServiceSettings();

            // Each setter has a lower bound, and a value below it is stored as the configured
            // default: idle time accepts 0 but turns -5 into 20.
            settings.Cache.OpenDocumentIdleTime = 0;
            Assert.Equal(0, settings.Cache.OpenDocumentIdleTime);
            settings.Cache.OpenDocumentIdleTime = -5;
            Assert.Equal(20, settings.Cache.OpenDocumentIdleTime);

            settings.Cache.OpenDocumentRefreshTime = 30;
            // The refresh time accepts -1 but not -2, which becomes the configured -1 rather than
            // keeping the 30 set before.
            settings.Cache.OpenDocumentRefreshTime = -2;
            Assert.Equal(-1, settings.Cache.OpenDocumentRefreshTime);

            settings.Recovery.TimeBeforeRestartMilliseconds = -1;
            Assert.Equal(-1, settings.Recovery.TimeBeforeRestartMilliseconds);
            // The restart delay likewise accepts -1, while -5 becomes 60000.
            settings.Recovery.TimeBeforeRestartMilliseconds = -5;
            Assert.Equal(60000, settings.Recovery.TimeBeforeRestartMilliseconds);

            settings.PrintEngine.NumberOfPrintEngines = 4;
            // Zero engines is below the bound, so the configured 2 replaces the 4 set just before.
            settings.PrintEngine.NumberOfPrintEngines = 0;
            Assert.Equal(2, settings.PrintEngine.NumberOfPrintEngines);

            // A negative limit is stored as it is and reads back as the default.
            settings.Cache.OpenDocumentLimit = -3;
            Assert.Equal(4, settings.Cache.OpenDocumentLimit);
        }

        [Fact]
        public void AStoredRefreshTimeOfMinusOneKeepsDocumentsFromRefreshingWhenTheConfigurationGivesAnInterval()
        {
            // The cache group is built over a configuration section whose refresh time is 60000,
            // not -1, so the test can tell a stored -1 apart from a fallback to the configured
            // value.
            var cache = new PrintSchedulerServiceCacheSettings(new ConfigServiceCacheSettings { OpenDocumentRefreshTime = 60000 });
            Assert.Equal(60000, cache.OpenDocumentRefreshTime);

            cache.OpenDocumentRefreshTime = -1;
            Assert.Equal(-1, cache.OpenDocumentRefreshTime);
        }

        [Fact]
        public void XmlOfTheSettingsWritesItsValuesBackToTheDatabase()
        {
            var settings = new ServiceSettings();
            settings.Cache.OpenDocumentLimit = 9;
            settings.Recovery.TimeBeforeRestartMilliseconds = 1000;
            string xml = settings.ToXml();
            Assert.StartsWith("<PrintSchedulerServiceSettings", xml);

            // After the deletion the limit reads the configured 4, so the 9 seen later can only
            // have come from FromXML.
            new PrintSchedulerDb().DeleteDatabase();
            Assert.Equal(4, new ServiceSettings().Cache.OpenDocumentLimit);

            // FromXML is called only for its effect of writing the XML's values into the database;
            // its return value is unused.
            ServiceSettings.FromXML(xml);
            var reread = new ServiceSettings();
            Assert.Equal(9, reread.Cache.OpenDocumentLimit);
            Assert.Equal(1000, reread.Recovery.TimeBeforeRestartMilliseconds);
            // The engine count was never set, so it comes back through the XML as the configured
            // 2.
            Assert.Equal(2, reread.PrintEngine.NumberOfPrintEngines);

            // The cache group alone round-trips its own XML in the same way.
            Assert.Equal(9, PrintSchedulerServiceCacheSettings.FromXML(reread.Cache.ToXml()).OpenDocumentLimit);
            // Both an empty string and null for the XML throw ArgumentException.
            Assert.Throws<ArgumentException>(() => ServiceSettings.FromXML(string.Empty));
            Assert.Throws<ArgumentException>(() => PrintSchedulerServiceRecoverySettings.FromXML(null));
        }
    }
}
