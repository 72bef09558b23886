using System;
using System.Collections.Generic;
using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Grammars
{
	/// <summary>
	/// The criteria text of the filter editor after "WHERE": [Name] = 'text' And [Date] &gt; #2020-01-31 00:00:00#,
	/// [Price] Between(1.5m, 10m), [Code] In ('A', 'B'), Not [Name] Is Null, StartsWith([Name], 'A').
	/// </summary>
	public class DevExpressFilterGrammar : GrammarBase
	{
		public DevExpressFilterGrammar()
		{
			var name = new RegexBasedTerminal(NameTerm, @"\[[^\]]*\]|[A-Za-z_][\w.]*");
			var text = new StringLiteral(StringTerm, "'", StringOptions.AllowsDoubledQuote);
			var date = new StringLiteral(DateTerm, "#", StringOptions.NoEscapes);
			var number = new NumberLiteral(NumberTerm, NumberOptions.AllowSign);
			// The type suffixes of decimal, float, double and long values.
			number.AddSuffix("m", TypeCode.Decimal);
			number.AddSuffix("f", TypeCode.Single);
			number.AddSuffix("d", TypeCode.Double);
			number.AddSuffix("l", TypeCode.Int64);

			Lexicon = new GrammarLexicon(
				"[",
				"]",
				true,
				new List<Tuple<string, string>> { Tuple.Create("'", "'") },
				new List<Tuple<string, string>> { Tuple.Create("#", "#") },
				new Dictionary<string, string>
				{
					{ "AND", "And" }, { "OR", "Or" }, { "NOT", "Not" }, { "IS", "Is" }, { "NULL", "Null" }, { "IN", "In" },
					{ "LIKE", "Like" }, { "BETWEEN", "Between" }, { "TRUE", "True" }, { "FALSE", "False" },
					{ "==", "=" }, { "!=", "<>" }
				});
			CanDistinguishDateTokens = true;

			CreateRules(name, text, date, number);
			Between.Rule = ToTerm("BETWEEN") + "(" + Operand + "," + Operand + ")";
			var root = new NonTerminal("where");
			root.Rule = "WHERE" + Filter;
			Root = root;
		}
	}
}
