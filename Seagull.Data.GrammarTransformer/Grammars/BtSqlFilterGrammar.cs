using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Grammars
{
	/// <summary>
	/// A SELECT statement's WHERE condition in the SQL of one connection: "SELECT * FROM table WHERE
	/// [Name] = 'text' AND [Price] BETWEEN 1 AND 10 AND [Code] = ?Prompt". Names are quoted with the connection's
	/// quotes and literals delimited with its providers' prefixes and suffixes.
	/// </summary>
	public class BtSqlFilterGrammar : GrammarBase
	{
		/// <param name="startQuote">Opens a quoted name; null when names are not quoted.</param>
		/// <param name="endQuote">Closes a quoted name.</param>
		/// <param name="stringTypes">Prefix and suffix pairs of string literals; null or empty for '...'.</param>
		/// <param name="dateTypes">Prefix and suffix pairs of date and time literals; null or empty when dates are
		/// strings. Pairs that are also string delimiters are passed over.</param>
		public BtSqlFilterGrammar(string startQuote, string endQuote, List<Tuple<string, string>> stringTypes, List<Tuple<string, string>> dateTypes)
		{
			var stringDelimiters = stringTypes == null || stringTypes.Count == 0
									   ? new List<Tuple<string, string>> { Tuple.Create("'", "'") }
									   : stringTypes;
			var dateDelimiters = dateTypes == null
									 ? new List<Tuple<string, string>>()
									 : dateTypes.Where(pair => !stringDelimiters.Contains(pair)).ToList();

			string part = @"[A-Za-z_]\w*";
			if (!string.IsNullOrEmpty(startQuote))
				part = "(" + Regex.Escape(startQuote) + ".*?" + Regex.Escape(endQuote) + "|" + part + ")";

			var name = new RegexBasedTerminal(NameTerm, part + @"(\." + part + ")*");
			var text = new StringLiteral(StringTerm);
			foreach (var pair in stringDelimiters)
				text.AddStartEnd(pair.Item1, pair.Item2, pair.Item2.EndsWith("'") ? StringOptions.AllowsDoubledQuote : StringOptions.NoEscapes);

			StringLiteral date = null;
			if (dateDelimiters.Count > 0)
			{
				date = new StringLiteral(DateTerm);
				foreach (var pair in dateDelimiters)
					date.AddStartEnd(pair.Item1, pair.Item2, StringOptions.NoEscapes);
			}

			var number = new NumberLiteral(NumberTerm, NumberOptions.AllowSign);

			Lexicon = new GrammarLexicon(
				startQuote,
				endQuote,
				false,
				stringDelimiters,
				dateDelimiters,
				new Dictionary<string, string> { { "==", "=" }, { "!=", "<>" } });
			CanDistinguishDateTokens = date != null;

			CreateRules(name, text, date, number);
			Between.Rule = ToTerm("BETWEEN") + Operand + "AND" + Operand;
			var root = new NonTerminal("select");
			root.Rule = ToTerm("SELECT") + "*" + "FROM" + name + "WHERE" + Filter;
			Root = root;
		}
	}
}
