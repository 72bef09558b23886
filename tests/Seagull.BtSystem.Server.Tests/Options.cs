using System;
using System.IO;
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    /// <summary>
    /// The service's options are one per process: the tests that use them run one at a time, each
    /// with an options file of its own.
    /// </summary>
    [CollectionDefinition("ServiceProperties", DisableParallelization = true)]
    public class ServicePropertiesCollection
    {
    }

    static class Options
    {
        /// <summary>A server that refuses at once.</summary>
        public const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=SysDb;User ID=u;Password=p;Connect Timeout=2";

        /// <summary>
        /// Writes the options to a new file and loads and applies them as the service does at start.
        /// </summary>
        public static ServiceProperties Use(XmlDataService options)
        {
            ServiceProperties properties = ServiceProperties.Instance;
            properties.FileName = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");
            File.WriteAllText(properties.FileName, XmlDataService.Serialize(options));
            properties.Load();
            properties.Apply(false);
            return properties;
        }
    }
}
