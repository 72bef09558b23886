using System.Text;
using System.Text.RegularExpressions;

namespace Seagull.Data.Formatting
{
	/// <summary>
	/// Converts the input masks of data entry fields. A field's mask uses '#' for a digit, '@'
	/// for a letter, '%' for a letter or digit and '*' for any character; '&gt;' and '&lt;' switch
	/// to upper and lower case, '\' takes the next character literally, and every other character
	/// is a literal. The editors take masks in the simple mask form of the editor library: '0'
	/// digit, 'L' letter, 'A' letter or digit, '&amp;' any character, with the same case switches
	/// and escapes.
	/// </summary>
	public static class MaskHelper
	{
		/// <summary>
		/// Characters with a meaning in an editor mask; as literals they are escaped.
		/// </summary>
		private const string EditorMaskCharacters = "09#L?&CAa.,:/$<>|\\";

		/// <summary>
		/// Converts a field mask to an editor mask: "(###) ###-####" gives "(000) 000-0000".
		/// </summary>
		public static string ConvertToDevExpressMask(string mask)
		{
			if (string.IsNullOrEmpty(mask))
			{
				return string.Empty;
			}

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < mask.Length; i++)
			{
				char c = mask[i];
				switch (c)
				{
					case '#': result.Append('0'); break;
					case '@': result.Append('L'); break;
					case '%': result.Append('A'); break;
					case '*': result.Append('&'); break;
					case '>':
					case '<': result.Append(c); break;
					case '\\':
						if (i + 1 < mask.Length)
						{
							AppendLiteral(result, mask[++i]);
						}

						break;
					default: AppendLiteral(result, c); break;
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Converts an editor mask to a regular expression matching the text it accepts: "(000)" gives
		/// "\(\d\d\d\)". Case switches are dropped.
		/// </summary>
		public static string ConvertSimpleMaskToRegEx(string mask)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < (mask ?? string.Empty).Length; i++)
			{
				char c = mask[i];
				switch (c)
				{
					case '0': result.Append(@"\d"); break;
					case '9': result.Append(@"[\d ]?"); break;
					case '#': result.Append(@"[\d+\- ]?"); break;
					case 'L': result.Append(@"\p{L}"); break;
					case '?': result.Append(@"\p{L}?"); break;
					case 'A': result.Append(@"[\p{L}\d]"); break;
					case 'a': result.Append(@"[\p{L}\d]?"); break;
					case '&': result.Append("."); break;
					case 'C': result.Append(".?"); break;
					case '<':
					case '>':
					case '|': break;
					case '\\':
						if (i + 1 < mask.Length)
						{
							result.Append(Regex.Escape(mask[++i].ToString()));
						}

						break;
					default: result.Append(Regex.Escape(c.ToString())); break;
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Removes the literal characters from an editor mask, so the text holds only what is
		/// typed: "(000) 000" gives "000000".
		/// </summary>
		public static string RemoveLiteralCharacters(string mask)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < (mask ?? string.Empty).Length; i++)
			{
				char c = mask[i];
				if (c == '\\')
				{
					i++;
				}
				else if ("09#L?&CAa<>|".IndexOf(c) >= 0)
				{
					result.Append(c);
				}
			}

			return result.ToString();
		}

		private static void AppendLiteral(StringBuilder result, char c)
		{
			if (EditorMaskCharacters.IndexOf(c) >= 0)
			{
				result.Append('\\');
			}

			result.Append(c);
		}
	}
}
