/*
 * Reads delimited text files as setup record sets. Each test builds a setup for a named file in
 * Folder with TextSetup. It then asks SeagullDataHelper for fields or variables, or opens a
 * SeagullDataRecordSet and reads it with ReadNextRow, GoToRecord or ToDataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Seagull.Data.Core;
using Seagull.Data.RecordSets;
using Seagull.Data.XmlSerialization;
using Xunit;

namespace Seagull.Data.Tests
{
	/// <summary>
	/// The records of a text file setup, read as the integration builder reads them (its DatabaseHelper):
	/// the field list of a database integration, the last value of a field, the variables of a record set.
	/// </summary>
	public class TextFileRecordSetTests : Setups
	{
		/// <summary>
		/// A header line and three records: a quoted field holding a comma, one with doubled
		/// quotes, a blank line that yields no record, and a last record missing its third field.
		/// </summary>
		private const string Orders = "Id,Name,Qty\r\n1,\"Smith, J\",3\r\n\r\n2,\"Say \"\"hi\"\"\",12\r\n3,Doe\r\n";

		[Fact]
		public void FieldsAndLastRecordOfATextFile()
		{
			string setup = this.TextSetup("orders.csv", Orders);

			// Names come from the header line, without the file-name prefix that GetSchema adds.
			Assert.Equal(new[] { "Id", "Name", "Qty" }, SeagullDataHelper.GetTableFieldList(setup));

			using (var records = new SeagullDataRecordSet(setup, string.Empty))
			{
				Assert.False(records.PrimaryRecordSet.HasError);
				List<FieldName> fieldNames;
				DataTable schema = records.PrimaryRecordSet.GetSchema(out fieldNames);
				Assert.True(SeagullDataHelper.IsSingleTable(fieldNames));
				// The file name, extension included, serves as the table part of the field name.
				Assert.Equal("orders.csv.Qty", fieldNames[2].ToString());

				var rows = new List<DataRow>();
				for (DataRow row = records.PrimaryRecordSet.ReadNextRow(schema, fieldNames); row != null; row = records.PrimaryRecordSet.ReadNextRow(schema, fieldNames))
				{
					rows.Add(row);
				}

				// Quotes are stripped, and the comma inside them does not split the field.
				Assert.Equal(new[] { "1", "Smith, J", "3" }, rows[0].ItemArray);
				// A doubled quote inside a quoted field becomes one quote.
				Assert.Equal(new[] { "2", "Say \"hi\"", "12" }, rows[1].ItemArray);
				// A record with fewer fields gives the missing ones as empty text.
				Assert.Equal(new[] { "3", "Doe", "" }, rows[2].ItemArray);
			}
		}

		[Fact]
		public void LastRecordReadMethodCountsAndGoesToTheRecords()
		{
			string setup = this.TextSetup("orders.csv", Orders, recordSet: recordSetData => recordSetData.ReadMethod = DatabaseReadMethod.LastRecord);

			using (var records = new SeagullDataRecordSet(setup, string.Empty))
			{
				RecordSet recordSet = records.PrimaryRecordSet;
				Assert.Equal(DatabaseReadMethod.LastRecord, recordSet.GetDatabaseRecordSet(0).ReadMethod);
				List<FieldName> fieldNames;
				DataTable schema = recordSet.GetSchema(out fieldNames);

				// There are three data records; the header and the blank line are not counted.
				Assert.Equal(3, recordSet.NumRecords);
				// With three records, GoToRecord(1) makes the next read return the third record
				// (Id 3), and GoToRecord(0) the second. The read after going to n is record n + 1.
				recordSet.GoToRecord(recordSet.NumRecords - 2);
				Assert.Equal("3", recordSet.ReadNextRow(schema, fieldNames)[0]);
				Assert.Null(recordSet.ReadNextRow(schema, fieldNames));

				// Going back runs the query again.
				recordSet.GoToRecord(0);
				Assert.Equal("2", recordSet.ReadNextRow(schema, fieldNames)[0]);
			}
		}

		[Fact]
		public void FileWithoutFieldNamesAndOtherDelimiter()
		{
			// The tab in the third argument separates fields. The false means there is no header
			// line, so the fields are named Field1 and Field2.
			string setup = this.TextSetup("scans.txt", "A1\t\"x\ty\"\r\nB2\t\r\n", "\"\t\"", false);

			Assert.Equal(new[] { "Field1", "Field2" }, SeagullDataHelper.GetTableFieldList(setup));
			using (var records = new SeagullDataRecordSet(setup, string.Empty))
			{
				// int.MaxValue reads every record, and the quoted tab stays inside the second
				// field.
				DataSet dataSet = records.PrimaryRecordSet.ToDataSet(int.MaxValue);
				Assert.Equal(new[] { "A1", "x\ty" }, dataSet.Tables[0].Rows[0].ItemArray);
				Assert.Equal(new[] { "B2", "" }, dataSet.Tables[0].Rows[1].ItemArray);
			}
		}

		[Fact]
		public void FieldVariablesTakeTheAliasesOfTheSetup()
		{
			// The alias target names the field by file and column, the same form GetSchema gives.
			string setup = this.TextSetup("orders.csv", "Id,Unit Price\r\n1,2.5\r\n", recordSet: recordSetData =>
				recordSetData.AliasList.Add(new AliasData { Name = "Field2", Target = "orders.csv.Unit Price", Type = AliasType.FieldName }));

			var variables = SeagullDataHelper.GetTableFieldVariableList(setup);

			Assert.Equal(new[] { "Id", "Field2" }, variables.Select(variable => variable.VariableName));
			// Text file fields are strings whatever they hold, so 2.5 stays text.
			Assert.All(variables, variable => Assert.Equal(typeof(string), variable.VariableType));
		}

		[Fact]
		public void MissingFileAndEmptySetupGiveNoFields()
		{
			string setup = this.TextSetup("orders.csv", Orders);
			System.IO.File.Delete(System.IO.Path.Combine(this.Folder, "orders.csv"));

			using (var records = new SeagullDataRecordSet(setup, string.Empty))
			{
				Assert.True(records.PrimaryRecordSet.HasError);
			}

			Assert.Empty(SeagullDataHelper.GetTableFieldList(setup));
			// An empty or null setup gives an empty list rather than an exception.
			Assert.Empty(SeagullDataHelper.GetTableFieldList(string.Empty));
			Assert.Empty(SeagullDataHelper.GetTableFieldVariableList(null));
		}
	}
}
