using Seagull.Data.Core;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the tokens of the SQL of Oracle connections as the filter editor's criteria. What sets this
	/// SQL apart, its quotes and literal delimiters, comes with the source lexicon; the tokens are written as
	/// for any SQL.
	/// </summary>
	public class DevExpressToOracleTokenReplacer : DevExpressToSqlTokenReplacer
	{
		public DevExpressToOracleTokenReplacer(GrammarLexicon sourceLexicon, GrammarLexicon destinationLexicon, SyntaxHelper syntaxHelper)
			: base(sourceLexicon, destinationLexicon, syntaxHelper)
		{
		}
	}
}
