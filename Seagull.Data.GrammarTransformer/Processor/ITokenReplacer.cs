using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes a token of the source grammar as the destination grammar spells it.
	/// </summary>
	public interface ITokenReplacer
	{
		/// <summary>
		/// The destination text of <paramref name="token"/>, taken as a token of the kind
		/// <paramref name="termName"/> (a term name of GrammarBase, or the name of a keyword).
		/// </summary>
		string Replace(Token token, string termName);
	}
}
