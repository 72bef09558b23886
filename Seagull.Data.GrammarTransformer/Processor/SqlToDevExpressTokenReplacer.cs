using System.Linq;
using Irony.Parsing;
using Seagull.Data.Core;
using Seagull.Data.GrammarTransformer.Grammars;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Writes the tokens of the filter editor's criteria in the SQL of a connection: names in the connection's
	/// quotes, part by part; literals with the SQL lexicon's delimiters; numbers without their type suffix.
	/// </summary>
	public class SqlToDevExpressTokenReplacer : ITokenReplacer
	{
		private readonly GrammarLexicon _sourceLexicon;
		private readonly GrammarLexicon _destinationLexicon;
		private readonly SyntaxHelper _syntaxHelper;

		/// <param name="sourceLexicon">The lexicon of the criteria grammar.</param>
		/// <param name="destinationLexicon">The lexicon of the connection's SQL grammar.</param>
		/// <param name="syntaxHelper">Gives the quotes of the connection's names.</param>
		public SqlToDevExpressTokenReplacer(GrammarLexicon sourceLexicon, GrammarLexicon destinationLexicon, SyntaxHelper syntaxHelper)
		{
			_sourceLexicon = sourceLexicon;
			_destinationLexicon = destinationLexicon;
			_syntaxHelper = syntaxHelper;
		}

		public string Replace(Token token, string termName)
		{
			switch (termName)
			{
				case GrammarBase.NameTerm:
					return string.Join(".", _sourceLexicon.SplitName(token.Text).Select(Quote));
				case GrammarBase.StringTerm:
					// A query prompt picked in the value editor is the text "?Name"; SQL names it without quotes.
					string value = token.ValueString;
					return value.Length > 1 && value[0] == '?' ? value : _destinationLexicon.FormatString(value);
				case GrammarBase.DateTerm:
					return _destinationLexicon.FormatDate(token.ValueString);
				case GrammarBase.NumberTerm:
					return token.Text.TrimEnd('m', 'M', 'f', 'F', 'd', 'D', 'l', 'L');
				case GrammarBase.ParameterTerm:
					return token.Text;
				default:
					return _destinationLexicon.FormatKeyword(termName);
			}
		}

		private string Quote(string part)
		{
			return _syntaxHelper == null || string.IsNullOrEmpty(_syntaxHelper.BeginQuote)
					   ? part
					   : _syntaxHelper.BeginQuote + part + _syntaxHelper.EndQuote;
		}
	}
}
