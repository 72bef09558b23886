/*
 * Tests the IDoc file data reader against IDocs that the IDocFiles helper writes. Control begins
 * an IDoc of the given type. Segment writes a segment under a parent number and returns its own
 * number, with 0 meaning top level. Each test opens a connection that names the group change
 * segment, and optionally sets UseEmptyData and a field configuration. It then reads with
 * SAPIDocFileDbDataReader after setting FieldList. Row columns follow connection.ParserFieldList,
 * so Column finds values by SEGMENT^FIELD name rather than by position. Tests that add IDocs
 * append them to the shared files before opening the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace Seagull.Data.SAPIDocFileClient.Tests
{
	/// <summary>
	/// Reads an order IDoc through the provider: a header, a partner, and two items (rows when the
	/// group change segment is E1EDP01), the first with two materials and two text lines, the
	/// second (its SEGNAM with a version suffix) with one text line and no material.
	/// </summary>
	public class SAPIDocFileReaderTests : IDisposable
	{
		/// <summary>
		/// Shared by every test. The constructor fills it and Dispose removes it.
		/// </summary>
		private readonly IDocFiles _files = new IDocFiles();

		public SAPIDocFileReaderTests()
		{
			// Declares the IDoc type ORDERS05, and every segment written after it belongs to this
			// IDoc. The reader compares this type with its parser.
			_files.Control("ORDERS05");
			_files.Segment("E1EDK01", 0, "EUR", IDocFiles.Pad("4500001", 35));
			_files.Segment("E1EDKA1", 0, "AG ", IDocFiles.Pad("Acme Ltd", 35));
			// item1 is the parent number for the two E1EDP19 materials and the text header under
			// the first item.
			var item1 = _files.Segment("E1EDP01", 0, IDocFiles.Pad("10", 6), IDocFiles.Pad("5", 15));
			_files.Segment("E1EDP19", item1, "001", IDocFiles.Pad("MAT-1", 35));
			_files.Segment("E1EDP19", item1, "002", IDocFiles.Pad("CUST-1", 35));
			var text1 = _files.Segment("E1EDPT1", item1, "0001");
			_files.Segment("E1EDPT2", text1, "First");
			_files.Segment("E1EDPT2", text1, "Second");
			// The name carries a version suffix, yet it still counts as an E1EDP01 group change,
			// which gives the second row.
			var item2 = _files.Segment("E1EDP01007", 0, IDocFiles.Pad("20", 6), IDocFiles.Pad("7.5", 15));
			var text2 = _files.Segment("E1EDPT1", item2, "0001");
			_files.Segment("E1EDPT2", text2, "Third");
		}

		public void Dispose()
		{
			_files.Dispose();
		}

		/// <summary>
		/// FieldList must be set before the first Read. Each row is copied into an array sized by
		/// FieldCount, and the cast keeps missing values as null.
		/// </summary>
		private static List<List<string>> ReadAll(SAPIDocFileDbConnection connection, params string[] fields)
		{
			var rows = new List<List<string>>();
			using (var reader = new SAPIDocFileDbDataReader(connection))
			{
				reader.FieldList = fields.ToList();
				while (reader.Read())
				{
					var values = new object[reader.FieldCount];
					reader.GetValues(values);
					rows.Add(values.Cast<string>().ToList());
				}
			}
			return rows;
		}

		/// <summary>
		/// FindIndex gives -1 for a name that is not in ParserFieldList, and the indexer then
		/// throws.
		/// </summary>
		private static string Column(SAPIDocFileDbConnection connection, List<string> row, string name)
		{
			return row[connection.ParserFieldList.FindIndex(f => f.FullName == name)];
		}

		/// <summary>
		/// Wraps the rules in one MultilineRule combined with the given operator. The result is a
		/// string field with that concatenation mode.
		/// </summary>
		private static Field RuleField(string segment, string field, SegmentConcatenation concatenate, MultilineRule.CombiningOperator combine, params SimpleRule[] rules)
		{
			var rule = new MultilineRule { CombineWith = combine };
			rule.Children.AddRange(rules);
			return new Field(segment, field, "System.String", concatenate, rule);
		}

		private static SimpleRule Rule(string segment, string field, SimpleRule.Operator comparison, SimpleRule.DataType type, string criteria)
		{
			return new SimpleRule { SegmentName = segment, FieldName = field, Comparison = comparison, CriteriaType = type, Criteria = criteria };
		}

		/// <summary>
		/// ParserFieldList holds all ten parser fields, not only the four requested. The columns
		/// that were not requested come back null even when the IDoc has a value for them.
		/// </summary>
		[Fact]
		public void EachGroupChangeSegmentIsARowWithTheFieldsFoundAroundIt()
		{
			var connection = _files.Connection("E1EDP01");
			List<List<string>> rows;
			DataTable schema;
			using (var reader = new SAPIDocFileDbDataReader(connection))
			{
				reader.FieldList = new List<string> { "E1EDK01^BELNR", "E1EDKA1^NAME1", "E1EDP01^POSEX", "E1EDP19^IDTNR" };
				schema = reader.GetSchemaTable();
				Assert.True(reader.HasRows);
				rows = new List<List<string>>();
				foreach (List<string> row in reader)
					rows.Add(row);

				// Once enumeration has passed the last row, Current throws.
				Assert.Throws<InvalidOperationException>(() => reader.Current);
			}

			// Disposing the reader leaves the connection closed.
			Assert.Equal(ConnectionState.Closed, connection.State);
			Assert.Equal("ORDERS05", connection.IDocType);
			Assert.Equal(connection.ParserFieldList.Select(f => f.FullName), schema.Rows.Cast<DataRow>().Select(r => (string)r["ColumnName"]));
			Assert.Equal(new[] { "E1EDK01^CURCY", "E1EDK01^BELNR", "E1EDKA1^PARVW", "E1EDKA1^NAME1", "E1EDP01^POSEX", "E1EDP01^MENGE", "E1EDP19^QUALF", "E1EDP19^IDTNR", "E1EDPT1^TDID", "E1EDPT2^TDLINE" },
				connection.ParserFieldList.Select(f => f.FullName));

			Assert.Equal(2, rows.Count);
			// Row one: BELNR from the header, NAME1 from the partner, POSEX 10 and the first
			// E1EDP19 under item1, which is MAT-1. MENGE stays null because it was not requested.
			Assert.Equal(new[] { null, "4500001", null, "Acme Ltd", "10", null, null, "MAT-1", null, null }, rows[0]);
			// A material missing under the second item is taken from the rest of the IDoc.
			Assert.Equal(new[] { null, "4500001", null, "Acme Ltd", "20", null, null, "MAT-1", null, null }, rows[1]);
		}

		[Fact]
		public void UseEmptyDataLeavesASegmentMissingUnderTheRowEmpty()
		{
			// With UseEmptyData, the second item has no E1EDP19 of its own, so IDTNR stays null
			// instead of being taken from the first item.
			var connection = _files.Connection("E1EDP01", useEmptyData: true);
			var rows = ReadAll(connection, "E1EDK01^BELNR", "E1EDP19^IDTNR");

			Assert.Equal("MAT-1", Column(connection, rows[0], "E1EDP19^IDTNR"));
			Assert.Null(Column(connection, rows[1], "E1EDP19^IDTNR"));
			// Segments outside the group change segment are always looked for.
			Assert.Equal("4500001", Column(connection, rows[1], "E1EDK01^BELNR"));
		}

		[Fact]
		public void RepeatedSegmentsAreConcatenatedWithinTheRowOnly()
		{
			// Item one has TDLINE values First and Second, and item two has Third. Concatenate
			// joins them as FirstSecond. With spaces, a space goes before each value, giving "
			// First Second". First-only keeps First.
			var fields = new SAPIDocFields();
			fields.Fields.Add(new Field("E1EDPT2", "TDLINE", "System.String", SegmentConcatenation.Concatenate, null));
			var connection = _files.Connection("E1EDP01", fields: fields);
			var rows = ReadAll(connection, "E1EDPT2^TDLINE");
			Assert.Equal(new[] { "FirstSecond", "Third" }, rows.Select(r => Column(connection, r, "E1EDPT2^TDLINE")));

			// Only the field object is changed, and the next ReadAll on the same connection
			// follows the new mode.
			fields.Fields[0].Concatenate = SegmentConcatenation.ConcatenateWithSpaces;
			rows = ReadAll(connection, "E1EDPT2^TDLINE");
			Assert.Equal(new[] { " First Second", " Third" }, rows.Select(r => Column(connection, r, "E1EDPT2^TDLINE")));

			fields.Fields[0].Concatenate = SegmentConcatenation.UseFirstSegmentOnly;
			rows = ReadAll(connection, "E1EDPT2^TDLINE");
			Assert.Equal(new[] { "First", "Third" }, rows.Select(r => Column(connection, r, "E1EDPT2^TDLINE")));
		}

		/// <summary>
		/// Under item one, qualifier 001 holds MAT-1 and 002 holds CUST-1. Equal 002 and NotEqual
		/// 001 both pick CUST-1. Integer LessThan 2 picks 001. Float GreaterThanOrEqual 1.5 picks
		/// 002.
		/// </summary>
		[Theory]
		// The material whose qualifier is 002, in the row and (with UseEmptyData off) for the second item.
		[InlineData(SimpleRule.Operator.Equal, SimpleRule.DataType.String, "002", "CUST-1", "CUST-1")]
		[InlineData(SimpleRule.Operator.NotEqual, SimpleRule.DataType.String, "001", "CUST-1", "CUST-1")]
		[InlineData(SimpleRule.Operator.LessThan, SimpleRule.DataType.Integer, "2", "MAT-1", "MAT-1")]
		[InlineData(SimpleRule.Operator.GreaterThanOrEqual, SimpleRule.DataType.Float, "1.5", "CUST-1", "CUST-1")]
		// Criteria that do not parse make every segment fail the rule.
		[InlineData(SimpleRule.Operator.Equal, SimpleRule.DataType.Integer, "two", null, null)]
		public void ARuleChoosesAmongRepeatedSegments(SimpleRule.Operator comparison, SimpleRule.DataType type, string criteria, string first, string second)
		{
			var fields = new SAPIDocFields();
			fields.Fields.Add(RuleField("E1EDP19", "IDTNR", SegmentConcatenation.UseFirstSegmentOnly, MultilineRule.CombiningOperator.And,
				Rule("E1EDP19", "QUALF", comparison, type, criteria)));
			var connection = _files.Connection("E1EDP01", fields: fields);

			var rows = ReadAll(connection, "E1EDP19^IDTNR");

			Assert.Equal(new[] { first, second }, rows.Select(r => Column(connection, r, "E1EDP19^IDTNR")));
		}

		[Fact]
		public void RulesAreCombinedWithAndOrAndCheckedOnEachCandidateSegment()
		{
			// Header rows: the item numbers whose quantity is above 6 (only the second item).
			var fields = new SAPIDocFields();
			// With E1EDK01 as the group change there is one row, and rules pick among the E1EDP01
			// items. POSEX 10 has MENGE 5 and POSEX 20 has MENGE 7.5. Only 20 passes MENGE greater
			// than 6, and both pass the string test of at most 20, so And gives 20.
			fields.Fields.Add(RuleField("E1EDP01", "POSEX", SegmentConcatenation.UseFirstSegmentOnly, MultilineRule.CombiningOperator.And,
				Rule("E1EDP01", "MENGE", SimpleRule.Operator.GreaterThan, SimpleRule.DataType.Float, "6"),
				Rule("E1EDP01", "POSEX", SimpleRule.Operator.LessThanOrEqual, SimpleRule.DataType.String, "20")));
			var connection = _files.Connection("E1EDK01", fields: fields);
			Assert.Equal("20", Column(connection, ReadAll(connection, "E1EDP01^POSEX").Single(), "E1EDP01^POSEX"));

			// And with a rule no item meets: nothing; Or with it: the first item again.
			fields.Fields[0].MultilineRule.Children.Add(Rule("E1EDP01", "POSEX", SimpleRule.Operator.Equal, SimpleRule.DataType.String, "99"));
			Assert.Null(Column(connection, ReadAll(connection, "E1EDP01^POSEX").Single(), "E1EDP01^POSEX"));
			// Under Or, the first item already passes the string rule, so its POSEX 10 is taken.
			fields.Fields[0].MultilineRule.CombineWith = MultilineRule.CombiningOperator.Or;
			Assert.Equal("10", Column(connection, ReadAll(connection, "E1EDP01^POSEX").Single(), "E1EDP01^POSEX"));
		}

		[Fact]
		public void ColumnConfigurationIsReadFromXml()
		{
			// An Or of a nested And on QUALF 002 and a plain rule on QUALF 009 picks CUST-1 for
			// item one. UseEmptyData leaves item two null. Fields on an unknown segment or field,
			// and a FieldList entry without a field part, still let both rows be read.
			const string xml =
				"<SAPIDocFields><Fields>" +
				"<Field SegmentName='E1EDP19' FieldName='IDTNR' FieldType='System.String' Concatenate='UseFirstSegmentOnly'>" +
				"<MultilineRule CombineWith='Or'>" +
				"<MultilineRule CombineWith='And'><SimpleRule SegmentName='E1EDP19' FieldName='QUALF' Comparison='Equal' CriteriaType='String' Criteria='002' /></MultilineRule>" +
				"<SimpleRule SegmentName='E1EDP19' FieldName='QUALF' Comparison='Equal' CriteriaType='String' Criteria='009' />" +
				"</MultilineRule></Field>" +
				"<Field SegmentName='E9XXX01' FieldName='NOPE' /><Field SegmentName='E1EDK01' FieldName='NOPE' />" +
				"</Fields></SAPIDocFields>";
			var fields = (SAPIDocFields)new XmlSerializer(typeof(SAPIDocFields)).Deserialize(new StringReader(xml));
			var connection = _files.Connection("E1EDP01", useEmptyData: true, fields: fields);

			var rows = ReadAll(connection, "E1EDP19^IDTNR", "E9XXX01^NOPE", "E1EDK01");

			Assert.Equal(new[] { "CUST-1", null }, rows.Select(r => Column(connection, r, "E1EDP19^IDTNR")));
		}

		[Fact]
		public void EachIDocOfAFileKeepsItsOwnSegments()
		{
			// A second IDoc is appended whose partner comes after its item. Its row still gets its
			// own partner and header, not those of the first IDoc.
			_files.Control("ORDERS05");
			_files.Segment("E1EDK01", 0, "EUR", IDocFiles.Pad("4500002", 35));
			var item = _files.Segment("E1EDP01", 0, IDocFiles.Pad("30", 6), IDocFiles.Pad("1", 15));
			_files.Segment("E1EDP19", item, "001", IDocFiles.Pad("MAT-3", 35));
			_files.Segment("E1EDKA1", 0, "AG ", IDocFiles.Pad("Other Ltd", 35));
			var connection = _files.Connection("E1EDP01");

			var rows = ReadAll(connection, "E1EDK01^BELNR", "E1EDKA1^NAME1", "E1EDP01^POSEX", "E1EDP19^IDTNR");

			Assert.Equal(new[] { "10", "20", "30" }, rows.Select(r => Column(connection, r, "E1EDP01^POSEX")));
			Assert.Equal(new[] { "MAT-1", "MAT-1", "MAT-3" }, rows.Select(r => Column(connection, r, "E1EDP19^IDTNR")));
			Assert.Equal(new[] { "4500001", "4500001", "4500002" }, rows.Select(r => Column(connection, r, "E1EDK01^BELNR")));
			Assert.Equal(new[] { "Acme Ltd", "Acme Ltd", "Other Ltd" }, rows.Select(r => Column(connection, r, "E1EDKA1^NAME1")));
		}

		[Fact]
		public void AnIDocThatDoesNotStartWithTheFirstIDocsFirstSegmentKeepsItsChildSegmentsUnderItsOwnRecords()
		{
			// This IDoc opens with E1EDKA1 rather than E1EDK01, yet its material still stays with
			// its own item.
			_files.Control("ORDERS05");
			_files.Segment("E1EDKA1", 0, "AG ", IDocFiles.Pad("Other Ltd", 35));
			var item = _files.Segment("E1EDP01", 0, IDocFiles.Pad("30", 6), IDocFiles.Pad("1", 15));
			_files.Segment("E1EDP19", item, "001", IDocFiles.Pad("MAT-3", 35));
			var connection = _files.Connection("E1EDP01");

			var rows = ReadAll(connection, "E1EDP01^POSEX", "E1EDP19^IDTNR");

			Assert.Equal(new[] { "10", "20", "30" }, rows.Select(r => Column(connection, r, "E1EDP01^POSEX")));
			Assert.Equal(new[] { "MAT-1", "MAT-1", "MAT-3" }, rows.Select(r => Column(connection, r, "E1EDP19^IDTNR")));
		}

		[Fact]
		public void AnIDocOfAnotherTypeCannotBeRead()
		{
			// Uses its own files because the shared ones are ORDERS05. The finally block removes
			// them even when an assert fails.
			var files = new IDocFiles();
			try
			{
				files.Control("INVOIC02");
				files.Segment("E1EDK01", 0, "EUR", IDocFiles.Pad("4500001", 35));

				using (var reader = new SAPIDocFileDbDataReader(files.Connection("E1EDK01")))
				{
					reader.FieldList = new List<string> { "E1EDK01^BELNR" };
					// The type mismatch shows up on the first Read as a plain Exception with this
					// exact message.
					var error = Assert.Throws<Exception>(() => reader.Read());
					Assert.Equal("Error reading IDoc file. Control record not found, or does not match Parser file.", error.Message);
				}
			}
			finally
			{
				files.Dispose();
			}
		}

		[Fact]
		public void ResetStartsAgainFromTheFirstRow()
		{
			// Before any Read, FieldCount is 0 and Current throws.
			var connection = _files.Connection("E1EDP01");
			using (var reader = new SAPIDocFileDbDataReader(connection))
			{
				reader.FieldList = new List<string> { "E1EDP01^POSEX" };
				Assert.Equal(0, reader.FieldCount);
				Assert.Throws<InvalidOperationException>(() => reader.Current);

				Assert.True(reader.Read());
				Assert.True(reader.Read());
				// Index 4 is E1EDP01^POSEX in ParserFieldList. Index 5, MENGE, was not requested,
				// so it reads as DBNull. Index 10 is past the ten columns and throws
				// InvalidCastException.
				Assert.Equal("20", reader.GetString(4));
				Assert.Equal("20", reader["E1EDP01^POSEX"]);
				Assert.True(reader.IsDBNull(5));
				Assert.Throws<InvalidCastException>(() => reader.GetString(10));
				Assert.False(reader.Read());

				// Reset returns to before the first row, so MoveNext lands on item one again.
				reader.Reset();
				Assert.True(reader.MoveNext());
				var current = (List<string>)reader.Current;
				// Changing the list that Current returned does not change what GetString reads for
				// the row.
				current[4] = "changed";
				Assert.Equal("10", reader.GetString(4));
				Assert.False(reader.IsClosed);
			}

			Assert.Equal(ConnectionState.Closed, connection.State);
		}

		[Fact]
		public void TheRowsAreTheOnlyResultSetSoNextResultEndsTheLoopOverResultSets()
		{
			using (var reader = new SAPIDocFileDbDataReader(_files.Connection("E1EDP01")))
			{
				reader.FieldList = new List<string> { "E1EDP01^POSEX" };
				var rows = 0;
				while (reader.Read())
					++rows;

				Assert.Equal(2, rows);
				// The rows are the only result set, so NextResult is false once they are read.
				Assert.False(reader.NextResult());
			}
		}

		/// <summary>
		/// The rows show a trailing version suffix such as 001 being ignored on either side, or on
		/// both. Names that differ in any other way do not match, and two nulls do not match.
		/// </summary>
		[Theory]
		[InlineData("E1EDP01", "E1EDP01", true)]
		[InlineData("EDIDD001", "EDIDD002", true)]
		[InlineData("E1ADRM1001", "E1ADRM1", true)]
		[InlineData("E1ADRM1", "E1ADRM1001", true)]
		[InlineData("E1EDP01", "E1EDP02", false)]
		[InlineData("EDIDDX01", "EDIDDX02", false)]
		[InlineData("E1ADRM1", "E1ADRM10", false)]
		[InlineData(null, null, false)]
		public void SegmentNamesMatchAcrossVersionSuffixes(string first, string second, bool equal)
		{
			Assert.Equal(equal, ParserSegment.SegmentsEqual(first, second));
		}

		[Fact]
		public void CompoundNamesAndRuleClones()
		{
			// With brackets the name is [SEGMENT^FIELD]. A blank segment gives the field alone,
			// and a blank field or a null field gives null.
			Assert.Equal("[E1EDK01^BELNR]", Field.CompoundName(new Field { SegmentName = "E1EDK01", FieldName = "BELNR" }, true));
			Assert.Equal("BELNR", Field.CompoundName(" ", "BELNR", false));
			Assert.Null(Field.CompoundName("E1EDK01", " ", true));
			Assert.Null(Field.CompoundName(null));

			var rule = new MultilineRule();
			rule.Children.Add(new MultilineRule());
			rule.Children.Add(Rule("E1EDP19", "QUALF", SimpleRule.Operator.Equal, SimpleRule.DataType.String, "002"));
			// After the clone's nested rule, simple rule and child list are changed, the original
			// keeps its own values, which shows the clone is deep.
			var clone = (MultilineRule)rule.Clone();
			((MultilineRule)clone.Children[0]).Children.Add(new SimpleRule());
			((SimpleRule)clone.Children[1]).Criteria = "003";
			clone.Children.Add(new SimpleRule());

			Assert.Empty(((MultilineRule)rule.Children[0]).Children);
			Assert.Equal("002", ((SimpleRule)rule.Children[1]).Criteria);
			Assert.Equal(2, rule.Children.Count);
		}
	}
}
