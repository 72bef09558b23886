using System.Collections.Generic;
using System.Text;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Shows control characters as their ASCII names in angle brackets (carriage return as
	/// <c>&lt;CR&gt;</c>) and turns such names back into the characters.
	/// </summary>
	public static class CharacterAssistantConverter
	{
		private static readonly string[] _names =
		{
			"NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "FF", "CR", "SO", "SI",
			"DLE", "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SUB", "ESC", "FS", "GS", "RS", "US"
		};

		private const string DeleteName = "DEL";

		/// <summary>
		/// Replaces control characters (except those in <paramref name="skipChars"/>) by their names.
		/// With <paramref name="autoAdjustPrefix"/>, a literal '&lt;' is doubled so that text which looks
		/// like a name stays text when converted back.
		/// </summary>
		public static string EscapeControlChars(this string value, char[] skipChars = null, bool autoAdjustPrefix = false)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			HashSet<char> skip = new HashSet<char>(skipChars ?? new char[0]);
			StringBuilder builder = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (skip.Contains(c))
				{
					builder.Append(c);
				}
				else if (c < 32)
				{
					builder.Append('<').Append(_names[c]).Append('>');
				}
				else if (c == 127)
				{
					builder.Append('<').Append(DeleteName).Append('>');
				}
				else if (c == '<' && autoAdjustPrefix)
				{
					builder.Append("<<");
				}
				else
				{
					builder.Append(c);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Replaces control character names by the characters. With <paramref name="autoAdjustPrefix"/>,
		/// a doubled '&lt;' becomes a single one.
		/// </summary>
		public static string UnescapseControlChars(this string value, bool autoAdjustPrefix = false)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			StringBuilder builder = new StringBuilder(value.Length);
			int i = 0;
			while (i < value.Length)
			{
				if (value[i] == '<')
				{
					if (autoAdjustPrefix && i + 1 < value.Length && value[i + 1] == '<')
					{
						builder.Append('<');
						i += 2;
						continue;
					}
					int end = value.IndexOf('>', i + 1);
					if (end > i)
					{
						string name = value.Substring(i + 1, end - i - 1).ToUpperInvariant();
						int code = name == DeleteName ? 127 : System.Array.IndexOf(_names, name);
						if (code >= 0)
						{
							builder.Append((char)code);
							i = end + 1;
							continue;
						}
					}
				}
				builder.Append(value[i]);
				i++;
			}
			return builder.ToString();
		}
	}
}
