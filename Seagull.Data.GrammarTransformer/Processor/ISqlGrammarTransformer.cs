using System.Collections.Generic;
using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the nodes of a parsed filter condition in the destination grammar, for a FilterNodeProcessor.
	/// </summary>
	public interface ISqlGrammarTransformer
	{
		/// <summary>
		/// The destination text of a token.
		/// </summary>
		string TransformToken(Token token);

		/// <summary>
		/// The destination text of a node whose form differs between the grammars, from the texts already
		/// written for the nodes below it; null when the node is written the same way in both.
		/// </summary>
		string TransformNode(ParseTreeNode node, IDictionary<ParseTreeNode, string> texts);
	}
}
