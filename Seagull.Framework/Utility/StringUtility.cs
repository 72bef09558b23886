using System;
using System.Security.Cryptography;
using System.Text;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// String helpers.
	/// </summary>
	public static class StringUtility
	{
		/// <summary>
		/// True when both strings are equal, ignoring case under the invariant culture.
		/// </summary>
		public static bool EqualInvariantCultureIgnoreCase(string first, string second)
		{
			return string.Equals(first, second, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Removes the enclosing character from both ends when the string starts and ends with it,
		/// for example "%Name%" with '%' gives "Name".
		/// </summary>
		public static string RemoveEnclosingChars(this string value, char enclosingChar)
		{
			if (value != null && value.Length >= 2 && value[0] == enclosingChar && value[value.Length - 1] == enclosingChar)
			{
				return value.Substring(1, value.Length - 2);
			}
			return value;
		}

		/// <summary>
		/// A checksum of the text: the SHA-256 hash of its UTF-8 bytes as hexadecimal digits.
		/// </summary>
		public static string ComputeHash(string value)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
				StringBuilder builder = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
				{
					builder.Append(b.ToString("X2"));
				}
				return builder.ToString();
			}
		}
	}
}
