/*
 * Creates a small SQLite database and reads it through the data layer as a setup describes it.
 * SqliteSetup wraps a query in a setup for the generic .NET provider. Tests then either resolve
 * that setup's primary connection into a DatabaseInterface or open it as a SeagullDataRecordSet.
 * They check tables, field names and types, rows, keys and errors. The constructor's tables must
 * exist before any setup is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Seagull.Data.Configuration;
using Seagull.Data.Configuration.Interfaces;
using Seagull.Data.Configuration.Model;
using Seagull.Data.Configuration.Model.SchemaProviders;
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
	/// A database read through an ADO.NET data provider (a SQLite file through the .NET data provider
	/// connection), as the integration builder's DatabaseHelper reads it: the setup's connection, its
	/// tables, the fields of the query and whether its table can be updated.
	/// </summary>
	public class DatabaseRecordSetTests : Setups
	{
		/// <summary>
		/// Set once in the constructor and embedded by SqliteSetup in every setup, so all queries
		/// reach the same database file.
		/// </summary>
		private readonly string _connectionString;

		public DatabaseRecordSetTests()
		{
			_connectionString = "Data Source=" + Path.Combine(this.Folder, "shop.db");
			using (var connection = new SQLiteConnection(_connectionString))
			{
				connection.Open();
				var command = connection.CreateCommand();
				// Orders has an INTEGER PRIMARY KEY and Log has none, which the key checks rely
				// on. Id 41 is the highest Orders id, so reading with ORDER BY Id ends on it.
				command.CommandText = "CREATE TABLE Orders (Id INTEGER PRIMARY KEY, Customer INTEGER, Qty INTEGER);"
									  + "CREATE TABLE customers (Id INTEGER, Name TEXT);"
									  + "CREATE TABLE Log (Line TEXT);"
									  + "INSERT INTO customers VALUES (7, 'Smith'), (8, 'Doe');"
									  + "INSERT INTO Orders VALUES (1, 7, 3), (2, 8, 12), (41, 7, 5);";
				command.ExecuteNonQuery();
			}
		}

		private string SqliteSetup(string sql)
		{
			return Setup(ConnectionType.CustomDot_NET, _connectionString, sql, "System.Data.SQLite");
		}

		/// <summary>
		/// The database interface of a setup, found as DatabaseHelper.GetPrimaryDatabaseInterface finds it.
		/// </summary>
		private DatabaseInterface PrimaryDatabaseInterface(string setupXml)
		{
			// Resolves the primary record set's connection among the setup's own connections or
			// connection files in Folder. The error code and message are ignored. A missing
			// connection gives null data, which the factory turns into a null interface.
			DatabaseSetupData setup = Serializer.FromString<DatabaseSetupData>(setupXml);
			DatabaseErrorCode errorCode;
			string message;
			DatabaseConnectionData data = XmlSerializationUtility.GetDatabaseConnectionData(setup.GetPrimaryRecordSetData().Connection, setup.DatabaseConnections, this.Folder, out errorCode, out message);
			return DatabaseInterfaceFactory.CreateDatabaseInterface(data, setup.GetPrimaryRecordSetData());
		}

		[Fact]
		public void TablesOfTheDatabaseSortedByName()
		{
			DatabaseInterface database = this.PrimaryDatabaseInterface(this.SqliteSetup("SELECT * FROM Orders"));
			var tables = new List<TableDescriptor>();
			using (DbConnection connection = database.CreateDbConnection())
			{
				// Built from the interface's own type and connection string, so its schema
				// provider reads the same database the connection opens.
				IDatabaseConnectionDescriptor descriptor = new ConfigurationFactoryBase().CreateConnectionDescriptor(database.DatabaseType, database.ConnectionString, null, false);
				connection.Open();
				Exception exception;

				// ReadTables reports failure both by its result and by the out exception, so both
				// are checked.
				Assert.True(descriptor.SchemaProvider.ReadTables(connection, tables, out exception, false));
				Assert.Null(exception);
				Assert.Equal(Path.Combine(this.Folder, "shop.db"), descriptor.DataSource);
			}

			// The expected order puts customers first, so TableDescriptor's comparison ignores
			// case; an ordinal sort would give Log, Orders, customers.
			tables.Sort();
			Assert.Equal(new[] { "customers", "Log", "Orders" }, tables.Select(table => table.Name));
			Assert.Equal(".NET Data Provider", DatabaseConfigurationHelper.GetConnectionTypeName(database.DatabaseType, true));
		}

		[Fact]
		public void LastValueOfAFieldAndKeyOfTheTable()
		{
			using (var records = new SeagullDataRecordSet(this.SqliteSetup("SELECT Id, Qty FROM Orders ORDER BY Id"), string.Empty))
			{
				List<FieldName> fieldNames;
				DataTable schema = records.PrimaryRecordSet.GetSchema(out fieldNames);
				Assert.Equal(new[] { "Orders.Id", "Orders.Qty" }, fieldNames.Select(fieldName => fieldName.ToString()));
				DataRow last = null;
				// ReadNextRow returns null after the last record. The rows come as Id 1, 2, 41, so
				// the row kept at the end holds 41.
				for (DataRow row = records.PrimaryRecordSet.ReadNextRow(schema, fieldNames); row != null; row = records.PrimaryRecordSet.ReadNextRow(schema, fieldNames))
				{
					last = row;
				}

				Assert.Equal("41", last[0].ToString());

				// FillSchema with SchemaType.Source reads the source table's key information,
				// which is how the primary key column appears.
				DataTable[] tables = records.PrimaryRecordSet.GetDatabaseRecordSet(0).DbDataAdapter.FillSchema(new DataSet(), SchemaType.Source);
				Assert.Equal("Id", tables[0].PrimaryKey.Single().ColumnName);
			}

			using (var records = new SeagullDataRecordSet(this.SqliteSetup("SELECT * FROM Log"), string.Empty))
			{
				DataTable[] tables = records.PrimaryRecordSet.GetDatabaseRecordSet(0).DbDataAdapter.FillSchema(new DataSet(), SchemaType.Source);
				// With no key and no unique or auto-increment column, nothing in Log identifies a
				// row.
				Assert.Empty(tables[0].PrimaryKey);
				Assert.DoesNotContain(tables[0].Columns.Cast<DataColumn>(), column => column.Unique || column.AutoIncrement);
			}
		}

		[Fact]
		public void FieldsOfSeveralTablesAreNamedByTableAndColumn()
		{
			// The aliases o and c still give fields named by the real table names.
			string setup = this.SqliteSetup("SELECT o.Id, c.Name FROM Orders o JOIN customers c ON c.Id = o.Customer");

			Assert.Equal(new[] { "Orders.Id", "customers.Name" }, SeagullDataHelper.GetTableFieldList(setup));
			Assert.Equal(new[] { typeof(long), typeof(string) }, SeagullDataHelper.GetTableFieldVariableList(setup).Select(variable => variable.VariableType));
		}

		[Fact]
		public void QueryThatFailsGivesARecordSetWithAnError()
		{
			string setup = this.SqliteSetup("SELECT * FROM Missing");

			// A failing query does not throw here; the error is kept in HasError instead.
			using (var records = new SeagullDataRecordSet(setup, string.Empty))
			{
				Assert.True(records.PrimaryRecordSet.HasError);
			}

			Assert.Empty(SeagullDataHelper.GetTableFieldList(setup));
		}
	}
}
