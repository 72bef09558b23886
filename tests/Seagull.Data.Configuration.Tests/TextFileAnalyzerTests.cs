/*
 * Tests TextFileAnalyzer, whose AnalyzeFile reports whether one delimiter splits every line read
 * into the same number of fields, and then exposes that delimiter, its kind and the field count.
 * Each test writes its own temporary file through Analyzer, and Dispose removes it.
 */
using System;
using System.IO;
using Seagull.Data.TextFileClient;
using Xunit;

namespace Seagull.Data.Configuration.Tests
{
	/// <summary>
	/// The delimiter and field count the print action's "find number of fields" takes from a text file.
	/// </summary>
	public class TextFileAnalyzerTests : IDisposable
	{
		/// <summary>
		/// A unique name per test instance, since xUnit makes a new instance for each test, so
		/// tests never share a file.
		/// </summary>
		private readonly string _file = Path.Combine(Path.GetTempPath(), "TextFileAnalyzerTests-" + Guid.NewGuid().ToString("N") + ".txt");

		public void Dispose()
		{
			File.Delete(_file);
		}

		private TextFileAnalyzer Analyzer(string text, int maxLines = int.MaxValue)
		{
			// Overwrites the file on each call; maxLines caps how many lines the analyzer reads.
			File.WriteAllText(_file, text);
			return new TextFileAnalyzer(_file, maxLines);
		}

		[Fact]
		public void CommaFileWithQuotedCommasAndEmptyLines()
		{
			// The commas inside quotes do not count and the empty line is skipped, so every line
			// has three fields.
			var analyzer = Analyzer("Name,City,Qty\r\n\r\n\"Smith, J\",\"Paris\",3\r\n\"Doe, A\",Rome,12\r\n");

			Assert.True(analyzer.AnalyzeFile());
			Assert.Equal(DelimitationType.QuotesAndCommas, analyzer.Delimitation);
			Assert.Equal(',', analyzer.Delimiter);
			Assert.Equal(3, analyzer.FieldCount);
		}

		[Theory]
		[InlineData("a,b\n1,2\n", DelimitationType.Commas, ',', 2)]
		[InlineData("a\tb, c\tc\n1\t2\t3\n", DelimitationType.Tabs, '\t', 3)]
		[InlineData("a;b;c;d\n1;2,5;3;4\n", DelimitationType.Consecutive, ';', 4)]
		[InlineData("a-b|c\n1|2\n", DelimitationType.Consecutive, '|', 2)]
		[InlineData("a b\n1 2\n", DelimitationType.Consecutive, ' ', 2)]
		public void DelimiterSplittingEveryLineAlikeIsFound(string text, DelimitationType delimitation, char delimiter, int fieldCount)
		{
			// The second case has a comma on its first line only, so the tab, present in both
			// lines, wins with three fields; in the third, 2,5 has a comma while the semicolon
			// splits both lines into four.
			var analyzer = Analyzer(text);

			Assert.True(analyzer.AnalyzeFile());
			Assert.Equal(delimitation, analyzer.Delimitation);
			Assert.Equal(delimiter, analyzer.Delimiter);
			Assert.Equal(fieldCount, analyzer.FieldCount);
		}

		[Theory]
		[InlineData("")]
		[InlineData("single\ncolumn\n")]
		[InlineData("a,b,c\n1,2\n")]
		public void FileWithoutACommonDelimiterIsNotAnalyzed(string text)
		{
			// Empty text, one field per line, and three fields against two all fail and leave
			// FieldCount at 0.
			var analyzer = Analyzer(text);

			Assert.False(analyzer.AnalyzeFile());
			Assert.Equal(0, analyzer.FieldCount);
		}

		[Fact]
		public void OnlyTheFirstLinesAreRead()
		{
			// With two lines read, the shorter third line is never seen; with three it breaks the
			// match.
			Assert.True(Analyzer("a,b,c\n1,2,3\n1,2\n", 2).AnalyzeFile());
			Assert.False(Analyzer("a,b,c\n1,2,3\n1,2\n", 3).AnalyzeFile());
		}
	}
}
