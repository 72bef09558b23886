using System.Collections.Generic;
using System.Linq;
using Seagull.Data.ClientBase;

namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// Finds the delimiter of a text file and its number of fields from its first lines: the delimiter is
	/// the first character, of comma, tab, the other punctuation of the first line and space, that splits
	/// every line read into the same number (two or more) of fields. Delimiters between double quotes do not
	/// count. Commas give QuotesAndCommas when a line read has a double quote, else Commas; a tab gives Tabs,
	/// any other delimiter Consecutive.
	/// </summary>
	public class TextFileAnalyzer
	{
		private readonly string _fileName;
		private readonly int _maxLines;

		/// <param name="fileName">The text file.</param>
		/// <param name="maxLines">How many of the file's non-empty lines are read at most; all by default.</param>
		public TextFileAnalyzer(string fileName, int maxLines = int.MaxValue)
		{
			_fileName = fileName;
			_maxLines = maxLines;
		}

		public DelimitationType Delimitation { get; private set; }

		public char Delimiter { get; private set; }

		public int FieldCount { get; private set; }

		/// <summary>
		/// Reads the file and sets <see cref="Delimitation"/>, <see cref="Delimiter"/> and
		/// <see cref="FieldCount"/>. False, leaving them as they were, when the file has no lines or no
		/// delimiter splits every line alike.
		/// </summary>
		public bool AnalyzeFile()
		{
			var lines = new List<string>();
			using (var reader = new LineReader(_fileName))
			{
				while (lines.Count < _maxLines && reader.GetLine(true))
					lines.Add(reader.BufferedLine);
			}

			if (lines.Count == 0)
				return false;

			var candidates = new List<char> { ',', '\t' };
			candidates.AddRange(lines[0].Where(c => char.IsPunctuation(c) || char.IsSymbol(c)).Where(c => c != '"'));
			candidates.Add(' ');
			foreach (char delimiter in candidates.Distinct())
			{
				int fieldCount = CountFields(lines[0], delimiter);
				if (fieldCount < 2 || lines.Any(line => CountFields(line, delimiter) != fieldCount))
					continue;

				Delimiter = delimiter;
				FieldCount = fieldCount;
				Delimitation = delimiter == ',' ? (lines.Any(line => line.Contains('"')) ? DelimitationType.QuotesAndCommas : DelimitationType.Commas)
							   : delimiter == '\t' ? DelimitationType.Tabs
							   : DelimitationType.Consecutive;
				return true;
			}

			return false;
		}

		private static int CountFields(string line, char delimiter)
		{
			int count = 1;
			bool quoted = false;
			foreach (char c in line)
			{
				if (c == '"')
					quoted = !quoted;
				else if (c == delimiter && !quoted)
					count++;
			}

			return count;
		}
	}
}
