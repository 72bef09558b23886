/*
 * Reads the scheduler service's settings section from small configuration files to check its
 * defaults and the lower bounds of its counts and times. ReadSection wraps an XML fragment in a
 * configuration that declares the section by the assembly-qualified name of ConfigServiceSettings,
 * so the configuration system builds that class from the fragment.
 */
using System;
using System.Configuration;
using System.IO;
using Seagull.Services.PrintScheduler.Server.Core;
using Seagull.Services.PrintScheduler.Server.Data;
using Xunit;

namespace Seagull.Services.PrintScheduler.Server.Tests
{
    /// <summary>
    /// The "PrintSchedulerServiceSettings" section of a service's configuration file.
    /// </summary>
    public class ConfigServiceSettingsTests
    {
        private static ConfigServiceSettings ReadSection(string content)
        {
            // A new GUID names each file, so tests can't read each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(file,
                "<configuration><configSections><section name=\"PrintSchedulerServiceSettings\" type=\"" +
                typeof(ConfigServiceSettings).AssemblyQualifiedName + "\" /></configSections>" +
                "<PrintSchedulerServiceSettings>" + content + "</PrintSchedulerServiceSettings></configuration>");
            try
            {
                var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
                // OpenMappedExeConfiguration reads the given file instead of the program's own
                // configuration, and a value out of range throws ConfigurationErrorsException from
                // within this call.
                return (ConfigServiceSettings)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("PrintSchedulerServiceSettings");
            }
            finally
            {
                // The file is deleted whether reading succeeds or throws.
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingElementsAndAttributesTakeTheirDefaults()
        {
            // Only StartupCommand is given, so every other value asserted below is a default.
            ConfigServiceSettings section = ReadSection("<PrintEngine StartupCommand=\"/X\" />");

            Assert.Equal("/X", section.PrintEngine.StartupCommand);
            Assert.Equal(1, section.PrintEngine.NumberOfPrintEngines);
            Assert.Equal(RestartEngineMethod.OnlyOnFailure, section.PrintEngine.RestartEngineMethod);
            Assert.Equal(512, section.PrintEngine.DesktopHeap);
            Assert.Equal(-1, section.PrintEngine.MaxDynamicEngines);
            Assert.False(section.PrintEngine.StartOnDemand);
            Assert.Equal(EngineVisibility.None, section.ConsoleOptions.EngineVisibility);
            Assert.True(section.Recovery.TerminateAndRestartUnresponsivePrintEngine);
            Assert.Equal(300000, section.Recovery.TimeBeforeRestartMilliseconds);
            Assert.Equal(-1, section.Cache.OpenDocumentRefreshTime);
            Assert.False(section.Scheduler.UseLegacyScheduling);
        }

        [Fact]
        public void CountsAndTimesBelowTheirMinimumAreRejected()
        {
            // These are the lowest allowed values: -1 for the restart time and 0 for the open
            // document limit.
            Assert.Equal(-1, ReadSection("<Recovery TimeBeforeRestartMilliseconds=\"-1\" />").Recovery.TimeBeforeRestartMilliseconds);
            Assert.Equal(0, ReadSection("<Cache OpenDocumentLimit=\"0\" />").Cache.OpenDocumentLimit);

            // One below each lowest value fails: -2 for the restart time, 0 engines, 0 desktop
            // heap and -1 for the idle time.
            Assert.Throws<ConfigurationErrorsException>(() => ReadSection("<Recovery TimeBeforeRestartMilliseconds=\"-2\" />"));
            Assert.Throws<ConfigurationErrorsException>(() => ReadSection("<PrintEngine NumberOfPrintEngines=\"0\" />"));
            Assert.Throws<ConfigurationErrorsException>(() => ReadSection("<PrintEngine DesktopHeap=\"0\" />"));
            Assert.Throws<ConfigurationErrorsException>(() => ReadSection("<Cache OpenDocumentIdleTime=\"-1\" />"));
        }
    }
}
