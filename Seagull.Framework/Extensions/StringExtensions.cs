using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Extension methods for strings.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// True when both strings are equal, ignoring case under the invariant culture.
		/// </summary>
		public static bool EqualInvariantCultureIgnoreCase(this string value, string other)
		{
			return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Splits at runs of white space outside double quotes; quoted parts keep their quotes,
		/// so <c>a "b c"</c> gives <c>a</c> and <c>"b c"</c>.
		/// </summary>
		public static string[] SplitByWhitespace(this string value)
		{
			List<string> parts = new List<string>();
			if (value == null)
			{
				return parts.ToArray();
			}
			StringBuilder current = new StringBuilder();
			bool quoted = false;
			foreach (char c in value)
			{
				if (c == '"')
				{
					quoted = !quoted;
				}
				if (char.IsWhiteSpace(c) && !quoted)
				{
					if (current.Length > 0)
					{
						parts.Add(current.ToString());
						current.Clear();
					}
					continue;
				}
				current.Append(c);
			}
			if (current.Length > 0)
			{
				parts.Add(current.ToString());
			}
			return parts.ToArray();
		}

		/// <summary>
		/// True when the string starts and ends with a double quote.
		/// </summary>
		public static bool IsDoubleQuoted(this string value)
		{
			return value != null && value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"';
		}

		/// <summary>
		/// Removes one pair of enclosing double quotes; other strings come back unchanged.
		/// </summary>
		public static string RemoveDoubleQuotes(this string value)
		{
			return value.IsDoubleQuoted() ? value.Substring(1, value.Length - 2) : value;
		}

		/// <summary>
		/// Compresses the string (UTF-8, GZip) into Base64 text; <see cref="UnZip"/> reverses it.
		/// </summary>
		public static string Zip(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			using (MemoryStream output = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
				{
					zip.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		/// <summary>
		/// Restores a string compressed by <see cref="Zip"/>.
		/// </summary>
		public static string UnZip(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			using (MemoryStream input = new MemoryStream(Convert.FromBase64String(value)))
			using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
