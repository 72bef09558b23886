using System.Collections.Generic;
using System.Linq;
using Irony.Parsing;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the nodes of a parsed filter condition, below ones first, in the destination grammar: tokens and
	/// the nodes whose form differs through <see cref="Transformer"/>, the rest by joining the texts below them.
	/// <see cref="ToString"/> gives the text of the condition.
	/// </summary>
	public class FilterNodeProcessor
	{
		private readonly Dictionary<ParseTreeNode, string> _texts = new Dictionary<ParseTreeNode, string>();

		private string _filter;

		/// <summary>
		/// Writes tokens and the nodes whose form differs; a transformer sets itself here when it is made.
		/// </summary>
		public ISqlGrammarTransformer Transformer { get; set; }

		/// <summary>
		/// Writes <paramref name="node"/>; the nodes below it must have been processed.
		/// </summary>
		public void ProcessNode(ParseTreeNode node)
		{
			string text = node.Token != null
							  ? Transformer.TransformToken(node.Token)
							  : Transformer.TransformNode(node, _texts) ?? Join(node);
			_texts[node] = text;
			if (node.Term.Name == GrammarBase.FilterTerm)
				_filter = text;
		}

		/// <summary>
		/// The condition written in the destination grammar; null before the condition node was processed.
		/// </summary>
		public override string ToString()
		{
			return _filter;
		}

		private string Join(ParseTreeNode node)
		{
			var texts = node.ChildNodes.Select(child => _texts[child]).Where(text => text.Length > 0);
			switch (node.Term.Name)
			{
				case GrammarBase.ParenthesisTerm:
				case GrammarBase.ListTerm:
					return "(" + string.Join(string.Empty, texts) + ")";
				case GrammarBase.ItemsTerm:
					return string.Join(", ", texts);
				case GrammarBase.FunctionTerm:
					// The function name is written as it is, not as a column name.
					return node.ChildNodes[0].Token.Text + "(" + _texts[node.ChildNodes[1]] + ")";
				default:
					return string.Join(" ", texts);
			}
		}
	}
}
