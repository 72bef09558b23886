/*
 * Converts file names to and from a form where nine characters are each replaced by a
 * five-character "&#XX;" sequence. EscapeFilenameChars swaps each listed character for its
 * sequence. UnEscapeFilenameChars scans for those exact sequences and restores the character. Both
 * build the result by appending one piece at a time.
 */
using System.Windows.Forms;

namespace Seagull.Editors.Script.Utility
{
	internal class FileHelper
	{
		/// <summary>
		/// escape invalid filename chars
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string EscapeFilenameChars(string filename)
		{
			// Null and empty input both yield an empty string, never null.
			if (string.IsNullOrEmpty(filename))
				return "";

			// Each of the nine listed characters becomes a five-character "&#XX;" sequence, and
			// every other character is copied unchanged; for example "a:b" becomes "a&#3A;b".
			string validFileName = string.Empty;
			foreach (char c in filename)
			{
				switch (c)
				{
					case '"':
						validFileName += "&#22;";
						break;
					case '*':
						validFileName += "&#2A;";
						break;
					case '/':
						validFileName += "&#2F;";
						break;
					case ':':
						validFileName += "&#3A;";
						break;
					case '<':
						validFileName += "&#3C;";
						break;
					case '>':
						validFileName += "&#3E;";
						break;
					case '?':
						validFileName += "&#3F;";
						break;
					case '\\':
						validFileName += "&#5C;";
						break;
					case '|':
						validFileName += "&#7C;";
						break;
					default:
						validFileName += c;
						break;
				}
			}

			return validFileName;

		}

		/// <summary>
		/// Unescapes the escaped invalid filename chars
		/// </summary>
		/// <param name="validFileName"></param>
		/// <returns></returns>
		public static string UnEscapeFilenameChars(string validFileName)
		{
			if (string.IsNullOrEmpty(validFileName))
				return "";

			string filename = string.Empty;
			int length = validFileName.Length;
			for (int i = 0; i < length; i++)
			{
				char c = validFileName[i];
				// Requiring i <= length - 5 keeps the reads at i+1 through i+4 inside the string,
				// so a trailing partial sequence such as "x&#3" is copied as it stands.
				if (i <= length - 5 && c == '&' && validFileName[i + 1] == '#')
				{
					if (validFileName[i + 4] == ';')
					{
						// Only the digits and uppercase letters written here match, so "&#3a;" is
						// left unchanged.
						if (validFileName[i + 2] == '2')
						{
							if (validFileName[i + 3] == '2')
							{
								c = '"';
								i += 4;
							}
							else if (validFileName[i + 3] == 'A')
							{
								c = '*';
								i += 4;
							}
							else if (validFileName[i + 3] == 'F')
							{
								c = '/';
								i += 4;
							}
						}
						else if (validFileName[i + 2] == '3')
						{
							if (validFileName[i + 3] == 'A')
							{
								c = ':';
								// Adding four here, plus the loop's own increment, moves past the
								// whole sequence: for "a&#3A;b", i goes from 1 to 5, then 6 reads
								// 'b', giving "a:b".
								i += 4;
							}
							else if (validFileName[i + 3] == 'C')
							{
								c = '<';
								i += 4;
							}
							else if (validFileName[i + 3] == 'E')
							{
								c = '>';
								i += 4;
							}
							else if (validFileName[i + 3] == 'F')
							{
								c = '?';
								i += 4;
							}
						}
						else if (validFileName[i + 2] == '5')
						{
							if (validFileName[i + 3] == 'C')
							{
								c = '\\';
								i += 4;
							}
						}
						else if (validFileName[i + 2] == '7')
						{
							if (validFileName[i + 3] == 'C')
							{
								c = '|';
								i += 4;
							}
						}
					}
				}
				// An unmatched sequence such as "&#41;" leaves c as '&' and i unchanged, so the
				// '&' and the characters after it are copied one by one.
				filename += c;
			}

			return filename;
		}
	}
}
