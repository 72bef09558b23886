using System;
using System.Collections.Generic;
using Irony.Parsing;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the filter editor's criteria as SQL: Between(low, high) as BETWEEN low AND high,
	/// Contains/StartsWith/EndsWith([Name], 'text') as LIKE patterns, IsNullOrEmpty([Name]) as
	/// (Name IS NULL OR Name = ''); tokens through the token replacer.
	/// </summary>
	public class SqlToDevExpressFilterTransformer : ISqlGrammarTransformer
	{
		private readonly ITokenReplacer _tokenReplacer;

		/// <param name="processor">The processor that writes the condition; the transformer sets itself there.</param>
		/// <param name="tokenReplacer">Writes the tokens.</param>
		/// <param name="recordSet">The record set the condition filters.</param>
		public SqlToDevExpressFilterTransformer(FilterNodeProcessor processor, ITokenReplacer tokenReplacer, object recordSet)
		{
			_tokenReplacer = tokenReplacer;
			processor.Transformer = this;
		}

		/// <summary>
		/// True when the source grammar reads date literals as tokens of their own; otherwise they are
		/// written as strings.
		/// </summary>
		public bool CanDistinguishDateTokens { get; set; }

		public string TransformToken(Token token)
		{
			string termName = token.Terminal.Name;
			if (termName == GrammarBase.DateTerm && !CanDistinguishDateTokens)
				termName = GrammarBase.StringTerm;

			return _tokenReplacer.Replace(token, termName);
		}

		public string TransformNode(ParseTreeNode node, IDictionary<ParseTreeNode, string> texts)
		{
			switch (node.Term.Name)
			{
				case GrammarBase.BetweenTerm:
					return texts[node.ChildNodes[0]] + " " + texts[node.ChildNodes[1]] + " AND " + texts[node.ChildNodes[2]];
				case GrammarBase.FunctionTerm:
					return TransformFunction(node, texts);
				default:
					return null;
			}
		}

		/// <summary>
		/// The SQL of the string functions of the criteria; null for other functions, which are written as they are.
		/// </summary>
		private string TransformFunction(ParseTreeNode node, IDictionary<ParseTreeNode, string> texts)
		{
			string function = node.ChildNodes[0].Token.Text;
			var arguments = node.ChildNodes[1].ChildNodes;
			if (string.Equals(function, "IsNullOrEmpty", StringComparison.OrdinalIgnoreCase) && arguments.Count == 1)
			{
				string name = texts[arguments[0]];
				return "(" + name + " IS NULL OR " + name + " = '')";
			}

			string pattern;
			if (string.Equals(function, "Contains", StringComparison.OrdinalIgnoreCase))
				pattern = "%{0}%";
			else if (string.Equals(function, "StartsWith", StringComparison.OrdinalIgnoreCase))
				pattern = "{0}%";
			else if (string.Equals(function, "EndsWith", StringComparison.OrdinalIgnoreCase))
				pattern = "%{0}";
			else
				return null;

			// The pattern is made from a text value; a column, a number or a query prompt has no LIKE form.
			var value = arguments.Count == 2 ? arguments[1].ChildNodes[0].Token : null;
			if (value == null || value.Terminal.Name != GrammarBase.StringTerm || value.ValueString.StartsWith("?"))
				throw new NotSupportedException(function + " needs a text value");

			var like = new Token(value.Terminal, value.Location, value.Text, string.Format(pattern, value.ValueString));
			return texts[arguments[0]] + " LIKE " + _tokenReplacer.Replace(like, GrammarBase.StringTerm);
		}
	}
}
