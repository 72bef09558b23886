using System.Collections.Generic;
using Irony.Parsing;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes a connection's SQL condition as the filter editor's criteria: BETWEEN low AND high as
	/// Between(low, high); tokens through the token replacer of the connection's kind.
	/// </summary>
	public class DevExpressToSqlFilterTransformer : ISqlGrammarTransformer
	{
		private readonly ITokenReplacer _tokenReplacer;

		/// <param name="processor">The processor that writes the condition; the transformer sets itself there.</param>
		/// <param name="tokenReplacer">Writes the tokens.</param>
		/// <param name="recordSet">The record set the condition filters.</param>
		public DevExpressToSqlFilterTransformer(FilterNodeProcessor processor, ITokenReplacer tokenReplacer, object recordSet)
		{
			_tokenReplacer = tokenReplacer;
			processor.Transformer = this;
		}

		public string TransformToken(Token token)
		{
			return _tokenReplacer.Replace(token, token.Terminal.Name);
		}

		public string TransformNode(ParseTreeNode node, IDictionary<ParseTreeNode, string> texts)
		{
			if (node.Term.Name != GrammarBase.BetweenTerm)
				return null;

			// BETWEEN low AND high
			return texts[node.ChildNodes[0]] + "(" + texts[node.ChildNodes[1]] + ", " + texts[node.ChildNodes[3]] + ")";
		}
	}
}
