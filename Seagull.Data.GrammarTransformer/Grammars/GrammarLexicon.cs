using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Seagull.Data.GrammarTransformer.Grammars
{
	/// <summary>
	/// How a grammar spells its tokens: the quotes around names, the delimiters of string and date literals,
	/// and its keywords. A token read with one lexicon is written with another.
	/// </summary>
	public class GrammarLexicon
	{
		private readonly IDictionary<string, string> _keywords;

		/// <param name="identifierStart">Opens a quoted name; null when the grammar has no quoted names.</param>
		/// <param name="identifierEnd">Closes a quoted name.</param>
		/// <param name="quotesWholeName">True when one pair of quotes encloses a whole dotted name ("[Table.Column]"),
		/// false when each part has its own ("[Table].[Column]").</param>
		/// <param name="stringDelimiters">Prefix and suffix pairs of string literals; the first is written.</param>
		/// <param name="dateDelimiters">Prefix and suffix pairs of date literals; empty when dates are written as strings.</param>
		/// <param name="keywords">The spelling of each keyword, by its upper-case name; a keyword not listed is written as its name.</param>
		public GrammarLexicon(
			string identifierStart,
			string identifierEnd,
			bool quotesWholeName,
			IList<Tuple<string, string>> stringDelimiters,
			IList<Tuple<string, string>> dateDelimiters,
			IDictionary<string, string> keywords)
		{
			IdentifierStart = string.IsNullOrEmpty(identifierStart) ? null : identifierStart;
			IdentifierEnd = identifierEnd;
			QuotesWholeName = quotesWholeName;
			StringDelimiters = stringDelimiters;
			DateDelimiters = dateDelimiters;
			_keywords = keywords;
		}

		public string IdentifierStart { get; private set; }

		public string IdentifierEnd { get; private set; }

		public bool QuotesWholeName { get; private set; }

		public IList<Tuple<string, string>> StringDelimiters { get; private set; }

		public IList<Tuple<string, string>> DateDelimiters { get; private set; }

		/// <summary>
		/// The parts of a name as this grammar writes it, without quotes: "[Table].[Column]", "Table.Column"
		/// and, when the quotes enclose the whole name, "[Table.Column]" all give "Table", "Column".
		/// </summary>
		public IList<string> SplitName(string text)
		{
			var parts = new List<string>();
			if (QuotesWholeName)
			{
				if (IdentifierStart != null && text.StartsWith(IdentifierStart) && text.EndsWith(IdentifierEnd))
					text = text.Substring(IdentifierStart.Length, text.Length - IdentifierStart.Length - IdentifierEnd.Length);

				parts.AddRange(text.Split('.'));
				return parts;
			}

			int position = 0;
			while (position < text.Length)
			{
				int end;
				if (IdentifierStart != null && string.CompareOrdinal(text, position, IdentifierStart, 0, IdentifierStart.Length) == 0)
				{
					position += IdentifierStart.Length;
					end = text.IndexOf(IdentifierEnd, position, StringComparison.Ordinal);
					parts.Add(text.Substring(position, end - position));
					end += IdentifierEnd.Length;
				}
				else
				{
					end = text.IndexOf('.', position);
					if (end < 0)
						end = text.Length;

					parts.Add(text.Substring(position, end - position));
				}

				// Passes the dot between two parts.
				position = end + 1;
			}

			return parts;
		}

		/// <summary>
		/// A string literal of <paramref name="value"/>, with the first string delimiters. A quote that closes
		/// the literal is doubled inside it.
		/// </summary>
		public string FormatString(string value)
		{
			return Delimit(StringDelimiters, value, true);
		}

		/// <summary>
		/// A date literal of the date text <paramref name="value"/>; a string literal when the grammar has no
		/// date literals.
		/// </summary>
		public string FormatDate(string value)
		{
			return DateDelimiters == null || DateDelimiters.Count == 0 ? FormatString(value) : Delimit(DateDelimiters, value, false);
		}

		/// <summary>
		/// The spelling of a keyword or operator given by its upper-case name, such as "AND" or "!=".
		/// </summary>
		public string FormatKeyword(string name)
		{
			string keyword;
			return _keywords != null && _keywords.TryGetValue(name, out keyword) ? keyword : name;
		}

		private static string Delimit(IList<Tuple<string, string>> delimiters, string value, bool escape)
		{
			var pair = delimiters.First();
			var text = new StringBuilder(pair.Item1);
			if (escape && pair.Item2.EndsWith("'"))
				text.Append(value.Replace("'", "''"));
			else
				text.Append(value);

			return text.Append(pair.Item2).ToString();
		}
	}
}
