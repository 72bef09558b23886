/*
 * Checks how a setup's connection is found and described. GetDatabaseConnectionData first looks up
 * a name in the setup's list, ignoring case. If that fails it tries the name as a connection file
 * in the folder, and otherwise reports ConnectionNotFound. CreateConnectionDescriptor reads the
 * data source or file paths out of a connection string according to its kind.
 * DatabaseInterfaceFactory gives null without connection data, and otherwise an interface that may
 * still fail to open.
 */
using System;
using System.IO;
using System.Linq;
using Seagull.Data.Configuration.Model;
using Seagull.Data.Core;
using Seagull.Data.Databases;
using Seagull.Data.RecordSets;
using Seagull.Data.XmlSerialization;
using Seagull.Data.XmlSerialization.XmlSerializationUtility;
using Seagull.Framework.Serialization;
using Xunit;

namespace Seagull.Data.Tests
{
	/// <summary>
	/// What a setup names: its connection (in the setup or a connection file), its kind and its data source, as
	/// the integration builder shows them.
	/// </summary>
	public class SetupTests : Setups
	{
		[Fact]
		public void ConnectionIsTakenFromTheSetupElseFromAConnectionFile()
		{
			var inSetup = new DatabaseConnectionData { Name = "Orders", Type = ConnectionType.OleDBSetup, ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\orders.accdb" };
			// This connection exists only as a serialized file in Folder, not in the setup's list.
			File.WriteAllText(Path.Combine(this.Folder, "Stock.xml"), Serializer.ToString(new DatabaseConnectionData { Name = "Stock", Type = ConnectionType.ODBCSetup, ConnectionString = "DSN=Stock" }));
			DatabaseErrorCode errorCode;
			string message;

			// The lower-case name orders finds the connection named Orders, and the very object
			// held in the list comes back.
			Assert.Same(inSetup, XmlSerializationUtility.GetDatabaseConnectionData("orders", new[] { inSetup }.ToList(), this.Folder, out errorCode, out message));
			Assert.Equal(DatabaseErrorCode.None, errorCode);

			// Stock.xml matches no name in the list, so it is read as a file name under the
			// folder.
			DatabaseConnectionData fromFile = XmlSerializationUtility.GetDatabaseConnectionData("Stock.xml", new[] { inSetup }.ToList(), this.Folder, out errorCode, out message);
			Assert.Equal(ConnectionType.ODBCSetup, fromFile.Type);
			Assert.Equal("DSN=Stock", fromFile.ConnectionString);

			Assert.Null(XmlSerializationUtility.GetDatabaseConnectionData("Missing", new[] { inSetup }.ToList(), this.Folder, out errorCode, out message));
			Assert.Equal(DatabaseErrorCode.ConnectionNotFound, errorCode);
			// Null connection data gives a null interface rather than an exception.
			Assert.Null(DatabaseInterfaceFactory.CreateDatabaseInterface(null, new RecordSetData()));
		}

		[Fact]
		public void SetupThatJoinsRecordSetsHasNoPrimaryRecordSet()
		{
			var setup = new DatabaseSetupData();
			setup.RecordSets.Add(new MultiRecordSetData { Connection = "Connection" });
			string xml = Serializer.ToString(setup);

			// The record set's type survives the XML round trip, so the only record set, a multi
			// record set, is the primary one.
			Assert.IsType<MultiRecordSetData>(Serializer.FromString<DatabaseSetupData>(xml).GetPrimaryRecordSetData());
			using (var records = new SeagullDataRecordSet(xml, string.Empty))
			{
				// Such a setup opens without throwing but gives no primary record set to read.
				Assert.Null(records.PrimaryRecordSet);
			}
		}

		/// <summary>
		/// The data source is the OLE DB Data Source path, the SQL Server Server name or the ODBC
		/// DSN. An XML connection has none of these and gives empty text.
		/// </summary>
		[Theory]
		[InlineData(ConnectionType.OleDBSetup, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\orders.accdb", "C:\\orders.accdb")]
		[InlineData(ConnectionType.SqlServer, "Server=db1;Database=Shop;Integrated Security=true", "db1")]
		[InlineData(ConnectionType.ODBCSetup, "DSN=Stock;UID=user", "Stock")]
		[InlineData(ConnectionType.XMLSetup, "Url=http://host/orders", "")]
		public void DataSourceOfTheConnectionString(ConnectionType type, string connectionString, string dataSource)
		{
			Assert.Equal(dataSource, new ConfigurationFactoryBase().CreateConnectionDescriptor(type, connectionString, null, false).DataSource);
		}

		[Fact]
		public void FilesOfTextAndIDocConnections()
		{
			var factory = new ConfigurationFactoryBase();

			// The path stops before the Delimiter entry that follows it in the connection string.
			var text = Assert.IsType<TextFileConnectionDescriptor>(factory.CreateConnectionDescriptor(ConnectionType.Text, "Data Source=/data/orders.csv;Delimiter=;", null, false));
			Assert.Equal("/data/orders.csv", text.PathName);
			var idoc = Assert.IsType<SAPIDocFileConnectionDescriptor>(factory.CreateConnectionDescriptor(ConnectionType.SAPIDocSetup, "IDocFile=/data/order.idoc;ParserFile=/data/ORDERS05.txt", null, false));
			Assert.Equal("/data/order.idoc", idoc.IDocFilePathName);
		}

		[Fact]
		public void KindWithoutADataProviderHereCannotBeOpened()
		{
			// Creating the interface keeps the XML kind; only opening a connection fails.
			DatabaseInterface database = DatabaseInterfaceFactory.CreateDatabaseInterface(new DatabaseConnectionData { Type = ConnectionType.XMLSetup, ConnectionString = "Url=http://host/orders" }, new RecordSetData());

			Assert.Equal(ConnectionType.XMLSetup, database.DatabaseType);
			Assert.Throws<NotSupportedException>(() => database.CreateDbConnection());
		}
	}
}
