/*
 * Tests DbFilterTransformer in both directions on a record set descriptor built by RecordSet.
 * Criteria text goes in through ToSql and SQL goes in through ToCriteria, each on a fresh
 * transformer. The asserted output shows how literals, names, functions and parameters are
 * rewritten for each connection type. Failures surface as a null result, not as an exception. The
 * last two tests bypass Execute: they build the criteria and SQL grammars with provider literal
 * delimiters from Pairs and drive a FilterNodeProcessor over an Irony parse tree through Run.
 */
using System;
using System.Collections.Generic;
using Irony.Parsing;
using Seagull.Data.Configuration.DataAccess;
using Seagull.Data.Configuration.Interfaces;
using Seagull.Data.Configuration.Model;
using Seagull.Data.Configuration.Model.SchemaProviders;
using Seagull.Data.Core;
using Seagull.Data.GrammarTransformer.Grammars;
using Seagull.Data.GrammarTransformer.Processor;
using Xunit;

namespace Seagull.Data.Configuration.Tests
{
	/// <summary>
	/// The filter of a record set, turned from the filter editor's criteria into the connection's SQL and
	/// back. No database server runs here, so the connections have no connection string, their providers are not asked and their literal delimiters are the defaults; the
	/// providers' own delimiters are taken through the grammar as DbFilterTransformer builds it.
	/// </summary>
	public class DbFilterTransformerTests
	{
		/// <summary>
		/// Bare descriptor: the tests set only DbConnectionType, so ConnectionString, DataSource
		/// and SchemaProvider stay null.
		/// </summary>
		private class Connection : IDatabaseConnectionDescriptor
		{
			public ConnectionType DbConnectionType { get; set; }

			public string ConnectionString { get; set; }

			public string DataSource { get; set; }

			public SchemaProvider SchemaProvider { get; set; }
		}

		/// <summary>
		/// Every record set gets bracket quotes unless told otherwise. Passing null for both, as
		/// the Odbc and Text test does, gives a syntax whose names come out unquoted, so [Ship
		/// Date] is written Ship Date.
		/// </summary>
		private static RecordSetDescriptor RecordSet(ConnectionType type, string beginQuote = "[", string endQuote = "]")
		{
			return new RecordSetDescriptor
			{
				Connection = new Connection { DbConnectionType = type },
				SyntaxHelper = new SyntaxHelper { BeginQuote = beginQuote, EndQuote = endQuote }
			};
		}

		/// <summary>
		/// Passes SqlToDevExpress, the direction whose result the tests compare with SQL text; a
		/// null return means the text could not be transformed.
		/// </summary>
		private static string ToSql(string criteria, RecordSetDescriptor recordSet)
		{
			return new DbFilterTransformer().Execute(recordSet, criteria, TransformDirection.SqlToDevExpress);
		}

		/// <summary>
		/// The counterpart of ToSql: DevExpressToSql is the direction whose result the tests
		/// compare with filter editor criteria.
		/// </summary>
		private static string ToCriteria(string sql, RecordSetDescriptor recordSet)
		{
			return new DbFilterTransformer().Execute(recordSet, sql, TransformDirection.DevExpressToSql);
		}

		[Fact]
		public void CriteriaOfTheFilterEditorBecomeTheSqlOfTheRecordSet()
		{
			// One expression per rule. The doubled quote in 'O''Brien' survives and Between(1, 5)
			// becomes BETWEEN 1 AND 5. The m of 1.5m is dropped, and Contains wraps its text in %
			// for LIKE. The quoted '?Region' turns back into the bare parameter ?Region, and the
			// #...# date becomes a quoted string because no date delimiters are given.
			string criteria = "[Name] = 'O''Brien' And ([Qty] Between(1, 5) Or Not [Code] In ('A', 'B')) And [Price] > 1.5m"
							  + " And Contains([City], 'ork') And [Region] = '?Region' And [Shipped] > #2020-01-31 00:00:00# And [Note] Is Not Null";

			Assert.Equal(
				"[Name] = 'O''Brien' AND ([Qty] BETWEEN 1 AND 5 OR NOT [Code] IN ('A', 'B')) AND [Price] > 1.5"
				+ " AND [City] LIKE '%ork%' AND [Region] = ?Region AND [Shipped] > '2020-01-31 00:00:00' AND [Note] IS NOT NULL",
				ToSql(criteria, RecordSet(ConnectionType.SqlServer)));
		}

		[Fact]
		public void SqlOfTheRecordSetBecomesCriteriaOfTheFilterEditor()
		{
			// Mixed input: the two-part name [Orders].[Qty] joins into [Orders.Qty] and the
			// lower-case and is still a keyword. The bare Name gains brackets, and the parameter
			// ?Region is quoted so the editor sees it as text.
			string sql = "[Orders].[Qty] BETWEEN 1 AND 5 and Name LIKE 'A%' OR [Region] = ?Region AND NOT [Note] IS NULL";

			Assert.Equal(
				"[Orders.Qty] Between(1, 5) And [Name] Like 'A%' Or [Region] = '?Region' And Not [Note] Is Null",
				ToCriteria(sql, RecordSet(ConnectionType.OleDb)));
		}

		[Theory]
		[InlineData(ConnectionType.OleDb)]
		[InlineData(ConnectionType.Access)]
		[InlineData(ConnectionType.SqlCE35)]
		[InlineData(ConnectionType.SqlCE40)]
		[InlineData(ConnectionType.SqlCE50)]
		[InlineData(ConnectionType.Odbc)]
		[InlineData(ConnectionType.SqlServer)]
		[InlineData(ConnectionType.Db2)]
		[InlineData(ConnectionType.Oracle)]
		[InlineData(ConnectionType.Text)]
		[InlineData(ConnectionType.Cdi)]
		public void EveryConnectionTypeReadsItsSql(ConnectionType type)
		{
			// The same unquoted SQL must come back identically for each of these types; -2 checks
			// that a unary minus stays attached to its number.
			Assert.Equal("[Name] = 'x' And [Qty] > -2", ToCriteria("Name = 'x' AND Qty > -2", RecordSet(type)));
		}

		[Theory]
		[InlineData(ConnectionType.CustomDot_NET)]
		[InlineData(ConnectionType.ODataSetup)]
		public void SqlOfOtherConnectionTypesIsNotRead(ConnectionType type)
		{
			// For these types SQL is not read at all and gives null, yet criteria pass to SQL
			// unchanged.
			Assert.Null(ToCriteria("Name = 'x'", RecordSet(type)));
			Assert.Equal("[Name] = 'x'", ToSql("[Name] = 'x'", RecordSet(type)));
		}

		[Theory]
		[InlineData(ConnectionType.Odbc)]
		[InlineData(ConnectionType.Text)]
		public void OdbcAndTextSqlHasNoQuotedNames(ConnectionType type)
		{
			// A bracketed name does not parse for these connection types, while a bare one does
			// and is bracketed for the editor.
			Assert.Null(ToCriteria("[Ship Date] = 1", RecordSet(type)));
			Assert.Equal("[ShipDate] = 1", ToCriteria("ShipDate = 1", RecordSet(type)));
			// Names are written with the quotes of the connection's syntax, here none.
			Assert.Equal("Ship Date = 1", ToSql("[Ship Date] = 1", RecordSet(type, null, null)));
		}

		[Fact]
		public void QuotesOfTheConnectionEncloseEachPartOfAName()
		{
			// Double quotes on both ends of a name.
			var recordSet = RecordSet(ConnectionType.Oracle, "\"", "\"");

			// A dotted criteria name is split and each part quoted on its own; the reverse
			// direction joins the quoted parts back into one bracketed name.
			Assert.Equal("\"Orders\".\"Ship Date\" = 1", ToSql("[Orders.Ship Date] = 1", recordSet));
			Assert.Equal("[Orders.Ship Date] = 1", ToCriteria("\"Orders\".\"Ship Date\" = 1", recordSet));
		}

		[Fact]
		public void StringFunctionsBecomeLikePatternsOrNullTests()
		{
			var recordSet = RecordSet(ConnectionType.SqlServer);

			// StartsWith puts % after the text and EndsWith before it, keeping the doubled quote
			// of it''s intact inside the pattern.
			Assert.Equal("[A] LIKE 'x%' AND NOT [B] LIKE '%it''s'", ToSql("StartsWith([A], 'x') And Not EndsWith([B], 'it''s')", recordSet));
			// IsNullOrEmpty expands to two tests, parenthesized so a surrounding AND cannot split
			// them.
			Assert.Equal("([A] IS NULL OR [A] = '')", ToSql("IsNullOrEmpty([A])", recordSet));
			// Other functions are written as they are.
			Assert.Equal("Upper([A]) = 'X'", ToSql("Upper([A]) = 'X'", recordSet));
		}

		[Theory]
		[InlineData("Contains([A], '?Prompt')")]
		[InlineData("Contains([A], [B])")]
		[InlineData("StartsWith([A], 5)")]
		public void StringFunctionWithoutATextValueGivesNull(string criteria)
		{
			// These functions need a literal text value. A prompt parameter, another column or a
			// number leaves nothing to build a LIKE pattern from, so the whole transform gives
			// null.
			Assert.Null(ToSql(criteria, RecordSet(ConnectionType.SqlServer)));
		}

		[Fact]
		public void BadParametersBlankInputAndSyntaxErrorsGiveNull()
		{
			var transformer = new DbFilterTransformer();

			// In order: no record set, a record set without a connection, blank text, and criteria
			// and SQL that end mid-expression each give null instead of throwing.
			Assert.Null(transformer.Execute(null, "[A] = 1", TransformDirection.SqlToDevExpress));
			Assert.Null(transformer.Execute(new RecordSetDescriptor(), "[A] = 1", TransformDirection.DevExpressToSql));
			Assert.Null(ToSql("  ", RecordSet(ConnectionType.SqlServer)));
			Assert.Null(ToSql("[A] =", RecordSet(ConnectionType.SqlServer)));
			Assert.Null(ToCriteria("A = 1 AND", RecordSet(ConnectionType.SqlServer)));
			// The SQL grammar needs the syntax of the record set.
			Assert.Null(ToCriteria("A = 1", new RecordSetDescriptor { Connection = new Connection { DbConnectionType = ConnectionType.OleDb } }));
		}

		/// <summary>
		/// Literal delimiters a provider reports (an Access date #...#, a SQL Server date {ts '...'} and
		/// string N'...') make date literals tokens of their own; the grammars are built and run as
		/// DbFilterTransformer builds and runs them.
		/// </summary>
		[Theory]
		[InlineData("#|#", "[D] > #2020-01-31 00:00:00# And [N] = 'it''s'", "[D] > #2020-01-31 00:00:00# AND [N] = 'it''s'", "'|'")]
		[InlineData("{ts '|'}", "[D] > #2020-01-31 00:00:00# And [N] = 'it''s'", "[D] > {ts '2020-01-31 00:00:00'} AND [N] = N'it''s'", "N'|';'|'")]
		public void DateLiteralsOfTheProviderAreDates(string dateDelimiters, string criteria, string sql, string stringDelimiters)
		{
			// Each argument holds begin|end pairs separated by semicolons, so N'|';'|' gives the
			// pairs (N', ') and (', ').
			var stringTypes = Pairs(stringDelimiters);
			var dateTypes = Pairs(dateDelimiters);
			var syntax = new SyntaxHelper { BeginQuote = "[", EndQuote = "]" };

			var criteriaGrammar = new DevExpressFilterGrammar();
			// With date delimiters that differ from the string ones, the SQL grammar can tell a
			// date token from a string. The expected SQL of the second case writes strings with
			// N'...', the first pair given.
			var sqlGrammar = new BtSqlFilterGrammar("[", "]", stringTypes, dateTypes);
			Assert.True(sqlGrammar.CanDistinguishDateTokens);

			var processor = new FilterNodeProcessor();
			// The transformer is not stored; Run reads the result from processor alone, which is
			// why each direction gets a fresh processor.
			new SqlToDevExpressFilterTransformer(processor, new SqlToDevExpressTokenReplacer(criteriaGrammar.Lexicon, sqlGrammar.Lexicon, syntax), null)
			{
				CanDistinguishDateTokens = criteriaGrammar.CanDistinguishDateTokens
			};
			// The criteria grammar is fed a WHERE prefix and the SQL grammar a whole SELECT
			// statement, so each test string is only the filter part of what the grammar reads.
			Assert.Equal(sql, Run(criteriaGrammar, "WHERE " + criteria, processor));

			processor = new FilterNodeProcessor();
			new DevExpressToSqlFilterTransformer(processor, new DevExpressToSqlTokenReplacer(sqlGrammar.Lexicon, criteriaGrammar.Lexicon, syntax), null);
			// Round trip: the SQL just asserted must give back the original criteria, #...# date
			// included.
			Assert.Equal(criteria, Run(sqlGrammar, "SELECT * FROM table WHERE " + sql, processor));
		}

		[Fact]
		public void ProviderDateDelimitersThatAreStringDelimitersLeaveDatesAsStrings()
		{
			// Dates delimited by ' ' cannot be told from strings, so date detection is off and a
			// date is formatted as a plain string literal.
			var grammar = new BtSqlFilterGrammar("[", "]", null, Pairs("'|'"));

			Assert.False(grammar.CanDistinguishDateTokens);
			Assert.Equal("'2020-01-31'", grammar.Lexicon.FormatDate("2020-01-31"));
		}

		/// <summary>
		/// Splits each pair at |, taking the text before and after it; a pair with no | makes index
		/// 1 out of range and throws.
		/// </summary>
		private static List<Tuple<string, string>> Pairs(string text)
		{
			var pairs = new List<Tuple<string, string>>();
			foreach (var pair in text.Split(';'))
				pairs.Add(Tuple.Create(pair.Split('|')[0], pair.Split('|')[1]));

			return pairs;
		}

		/// <summary>
		/// Parses text with an Irony parser for the grammar, walks the resulting tree with the
		/// processor attached, and returns the text the processor built during the walk.
		/// </summary>
		private static string Run(GrammarBase grammar, string text, FilterNodeProcessor processor)
		{
			var tree = new Parser(new LanguageData(grammar)).Parse(text);
			var iterator = new ParseTreeIterator { RootNode = tree.Root };
			iterator.AddProcessor(processor);
			iterator.Execute();
			return processor.ToString();
		}
	}
}
