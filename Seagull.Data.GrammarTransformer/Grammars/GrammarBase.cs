using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Grammars
{
	/// <summary>
	/// The rules that the grammars of filter conditions share: Or, And and Not over comparisons, Is [Not] Null,
	/// [Not] In, [Not] Like, [Not] Between, function calls and parentheses. A derived grammar gives the terminals,
	/// the form of Between and the root, and sets its lexicon.
	/// </summary>
	public abstract class GrammarBase : Grammar
	{
		#region Term names

		/// <summary>The condition itself, without the words that lead to it.</summary>
		public const string FilterTerm = "filter";
		public const string NameTerm = "name";
		public const string StringTerm = "string";
		public const string DateTerm = "date";
		public const string NumberTerm = "number";
		/// <summary>A query prompt or a placeholder: "?Name" or "?".</summary>
		public const string ParameterTerm = "parameter";
		public const string BetweenTerm = "between";
		public const string FunctionTerm = "function";
		public const string ParenthesisTerm = "parenthesis";
		/// <summary>The values of In: "(1, 2, 3)".</summary>
		public const string ListTerm = "list";
		/// <summary>Operands separated by commas, inside a list or a function call.</summary>
		public const string ItemsTerm = "items";

		#endregion

		protected GrammarBase()
			: base(false)
		{
			Filter = new NonTerminal(FilterTerm);
			Operand = new NonTerminal("operand");
			Between = new NonTerminal(BetweenTerm);
			Parameter = new RegexBasedTerminal(ParameterTerm, @"\?\w*", "?");
		}

		/// <summary>
		/// How this grammar spells its tokens.
		/// </summary>
		public GrammarLexicon Lexicon { get; protected set; }

		/// <summary>
		/// True when date literals are tokens of their own, false when they read as strings.
		/// </summary>
		public bool CanDistinguishDateTokens { get; protected set; }

		protected NonTerminal Filter { get; private set; }

		protected NonTerminal Operand { get; private set; }

		/// <summary>What follows the tested operand and an optional Not; the derived grammar sets its rule.</summary>
		protected NonTerminal Between { get; private set; }

		protected Terminal Parameter { get; private set; }

		/// <summary>
		/// Sets the shared rules over the derived grammar's terminals. <paramref name="date"/> is null when
		/// the grammar has no date literals.
		/// </summary>
		protected void CreateRules(Terminal name, Terminal text, Terminal date, Terminal number)
		{
			var orExpression = new NonTerminal("or");
			var andExpression = new NonTerminal("and");
			var notExpression = new NonTerminal("not");
			var predicate = new NonTerminal("predicate");
			var parenthesis = new NonTerminal(ParenthesisTerm);
			var comparison = new NonTerminal("comparison");
			var optionalNot = new NonTerminal("optionalNot");
			var list = new NonTerminal(ListTerm);
			var items = new NonTerminal(ItemsTerm);
			var function = new NonTerminal(FunctionTerm);
			var not = ToTerm("NOT");

			Filter.Rule = orExpression;
			orExpression.Rule = andExpression | orExpression + "OR" + andExpression;
			andExpression.Rule = notExpression | andExpression + "AND" + notExpression;
			notExpression.Rule = predicate | not + notExpression;
			predicate.Rule = parenthesis
							 | Operand
							 | Operand + comparison + Operand
							 | Operand + "IS" + "NULL"
							 | Operand + "IS" + not + "NULL"
							 | Operand + optionalNot + "IN" + list
							 | Operand + optionalNot + "LIKE" + Operand
							 | Operand + optionalNot + Between;
			parenthesis.Rule = "(" + orExpression + ")";
			comparison.Rule = ToTerm("=") | "==" | "<>" | "!=" | "<" | ">" | "<=" | ">=";
			optionalNot.Rule = Empty | not;
			list.Rule = "(" + items + ")";
			MakePlusRule(items, ToTerm(","), Operand);
			function.Rule = name + "(" + items + ")";
			Operand.Rule = name | text | number | Parameter | function | "TRUE" | "FALSE" | "NULL";
			if (date != null)
				Operand.Rule |= date;

			MarkPunctuation("(", ")", ",");
			MarkReservedWords("AND", "OR", "NOT", "IS", "NULL", "IN", "LIKE", "BETWEEN", "TRUE", "FALSE");
		}
	}
}
