using System.Security.Cryptography;
using System.Text;

namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// Keys for comparing texts by their SHA-1 hash instead of the texts themselves.
	/// </summary>
	public static class SHA1Key
	{
		/// <summary>
		/// The SHA-1 hash of the UTF-8 bytes of the text; null for a null text.
		/// </summary>
		public static byte[] GenerateKey(string text)
		{
			if (text == null)
				return null;
			using (SHA1 sha1 = SHA1.Create())
			{
				return sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
			}
		}

		/// <summary>
		/// Whether both keys hold the same bytes; two null keys are equal, a null and a non-null
		/// key are not.
		/// </summary>
		public static bool KeysEqual(byte[] key1, byte[] key2)
		{
			if (key1 == null || key2 == null)
				return key1 == key2;
			if (key1.Length != key2.Length)
				return false;
			for (int i = 0; i < key1.Length; i++)
			{
				if (key1[i] != key2[i])
					return false;
			}
			return true;
		}
	}
}
