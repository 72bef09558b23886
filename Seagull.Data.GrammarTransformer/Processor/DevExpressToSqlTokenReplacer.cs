using Irony.Parsing;
using Seagull.Data.Core;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the tokens of a connection's SQL as the filter editor's criteria: names, literals and keywords
	/// as the criteria lexicon spells them, a query prompt ?Name as the value '?Name' that the editor lists.
	/// Reads the SQL of ODBC, SQL Server and DB2 connections; the quotes and literal delimiters of the
	/// connection come with the source lexicon.
	/// </summary>
	public class DevExpressToSqlTokenReplacer : ITokenReplacer
	{
		private readonly GrammarLexicon _sourceLexicon;
		private readonly GrammarLexicon _destinationLexicon;

		/// <param name="sourceLexicon">The lexicon of the connection's SQL grammar.</param>
		/// <param name="destinationLexicon">The lexicon of the criteria grammar.</param>
		/// <param name="syntaxHelper">The connection's syntax; its quotes are those of the source lexicon.</param>
		public DevExpressToSqlTokenReplacer(GrammarLexicon sourceLexicon, GrammarLexicon destinationLexicon, SyntaxHelper syntaxHelper)
		{
			_sourceLexicon = sourceLexicon;
			_destinationLexicon = destinationLexicon;
		}

		public string Replace(Token token, string termName)
		{
			switch (termName)
			{
				case GrammarBase.NameTerm:
					return _destinationLexicon.IdentifierStart + string.Join(".", _sourceLexicon.SplitName(token.Text)) + _destinationLexicon.IdentifierEnd;
				case GrammarBase.StringTerm:
					return _destinationLexicon.FormatString(token.ValueString);
				case GrammarBase.DateTerm:
					return _destinationLexicon.FormatDate(token.ValueString);
				case GrammarBase.NumberTerm:
					return token.Text;
				case GrammarBase.ParameterTerm:
					// A lone "?" is a placeholder, the same in both.
					return token.Text.Length > 1 ? _destinationLexicon.FormatString(token.Text) : token.Text;
				default:
					return _destinationLexicon.FormatKeyword(termName);
			}
		}
	}
}
