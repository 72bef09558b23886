/*
 * Exercises ServerProperties the way a remote client would: read the options XML, deserialize and
 * edit it, then send the new document together with the one originally read. Options.Use installs
 * the options and returns the ServiceProperties object the server reads and writes. The tests
 * change that object directly to act as a second editor between the read and the write. The checks
 * cover the live connection string, the file saved on disk, and that a rejected request leaves
 * both of them unchanged.
 */
using System.IO;
using System.Xml.Linq;
using Seagull.BtSystem.DataAccess;
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    /// <summary>
    /// A remote client reads the service options, edits them and sends them back.
    /// </summary>
    [Collection("ServiceProperties")]
    public class ServerPropertiesTests
    {
        const string ConnectionA = "Data Source=hostA;Initial Catalog=SysA;Integrated Security=True";
        const string ConnectionB = "Data Source=hostB;Initial Catalog=SysB;Integrated Security=True";

        [Fact]
        public void TheClientsChangeIsAppliedAndSavedAndAChangeMadeMeanwhileIsKept()
        {
            ServiceProperties properties = Options.Use(new XmlDataService { Database = { ConnectionString = ConnectionA } });
            var server = new ServerProperties();
            string xmlOld = server.GetServiceProperties(false, 1, null);
            XmlDataService edited = XmlDataService.Deserialize(xmlOld);
            edited.Database.ConnectionString = ConnectionB;
            // Changed after xmlOld was read, to act as an edit made meanwhile; the client's
            // document does not touch this setting.
            properties.DataServiceSettings.TcpPortDataService = 6000;

            // Because both the new document and xmlOld are sent, the default action applies only
            // what the client changed, and the port edit made meanwhile survives.
            Assert.Equal(SetPropertiesResult.NoErrors, server.SetServiceProperties(XmlDataService.Serialize(edited), xmlOld, PropertiesActions.Default, 1, null));

            // The new connection string takes effect at once in the provider settings, not only in
            // the saved options.
            Assert.Equal(ConnectionB, DbProviderProperties.Instance.ConnectionString);
            Assert.Equal(6000, properties.DataServiceSettings.TcpPortDataService);
            // Reads the file back from disk, so the checks cover what was actually written, not
            // the object in memory.
            XElement saved = XDocument.Load(properties.FileName).Root;
            Assert.Equal(ConnectionB, saved.Element("Database").Element("ConnectionString").Value);
            Assert.Equal("6000", saved.Element("Settings").Element("TcpPortDataService").Value);
            // After a successful save the properties report that a real configuration file exists.
            Assert.True(properties.HasRealConfig);
        }

        [Fact]
        public void AnotherActionTakesTheWholeDocument()
        {
            ServiceProperties properties = Options.Use(new XmlDataService { Database = { ConnectionString = ConnectionA } });
            var server = new ServerProperties();
            string xmlOld = server.GetServiceProperties(false, 1, null);
            properties.DataServiceSettings.TcpPortDataService = 6000;

            // With an action other than Default, the whole client document is applied even though
            // it is identical to the old one.
            Assert.Equal(SetPropertiesResult.NoErrors, server.SetServiceProperties(xmlOld, xmlOld, (PropertiesActions)1, 1, null));

            // The port goes back to the value of a fresh DataServiceSettings, because xmlOld was
            // read before the port was changed.
            Assert.Equal(new DataServiceSettings().TcpPortDataService, properties.DataServiceSettings.TcpPortDataService);
        }

        /// <summary>
        /// The first case keeps well-formed XML but uses a connection string with an unknown
        /// keyword; the second cuts a valid document in half so it no longer parses.
        /// </summary>
        [Theory]
        [InlineData("Data Source=hostB;No Such Keyword=1", false)]
        [InlineData(ConnectionB, true)]
        public void AConnectionStringThatCannotBeUsedOrABrokenDocumentChangesNothingInEffect(string connectionString, bool brokenDocument)
        {
            ServiceProperties properties = Options.Use(new XmlDataService { Database = { ConnectionString = ConnectionA } });
            var server = new ServerProperties();
            string xmlOld = server.GetServiceProperties(false, 1, null);
            // The file is captured before the request so the test can show that a rejected request
            // writes nothing.
            string fileBefore = File.ReadAllText(properties.FileName);
            XmlDataService edited = XmlDataService.Deserialize(xmlOld);
            edited.Database.ConnectionString = connectionString;
            string xmlNew = XmlDataService.Serialize(edited);
            if (brokenDocument)
                xmlNew = xmlNew.Substring(0, xmlNew.Length / 2);

            Assert.Equal(SetPropertiesResult.HadErrors, server.SetServiceProperties(xmlNew, xmlOld, PropertiesActions.Default, 1, null));

            // Neither the live connection string nor the file on disk changes when errors are
            // reported.
            Assert.Equal(ConnectionA, DbProviderProperties.Instance.ConnectionString);
            Assert.Equal(fileBefore, File.ReadAllText(properties.FileName));
        }

        [Fact]
        public void WithoutADatabaseTheVersionIsEmptyAndNoUpgradeIsReported()
        {
            Options.Use(new XmlDataService { Database = { ConnectionString = Options.Unreachable } });
            var server = new ServerProperties();

            // With the database out of reach, the returned document still deserializes and carries
            // an empty version string.
            XmlDataService options = XmlDataService.Deserialize(server.GetServiceProperties(true, 1, null));

            Assert.Equal(string.Empty, options.Database.Version);
            // An unknown version does not count as needing an upgrade.
            Assert.False(server.IsDbUpgradeRequired(null));
        }
    }
}
