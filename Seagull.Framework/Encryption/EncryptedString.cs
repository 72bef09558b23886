using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Seagull.Framework.Encryption
{
	/// <summary>
	/// A secret (such as a password) kept in memory as a <see cref="SecureString"/> and written to XML
	/// only encrypted: AES-256 with the framework key and a random IV per write, as Base64 text.
	/// </summary>
	[Serializable]
	public class EncryptedString : IXmlSerializable, ISerializable
	{
		private static readonly byte[] _salt = Encoding.UTF8.GetBytes("Seagull.Framework.Encryption");
		private static readonly Lazy<byte[]> _key = new Lazy<byte[]>(() =>
		{
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes("Seagull.Framework.EncryptedString", _salt, 10000))
			{
				return derive.GetBytes(32);
			}
		});

		private SecureString _secureValue = new SecureString();

		/// <summary>
		/// Creates an empty secret.
		/// </summary>
		public EncryptedString()
		{
		}

		/// <summary>
		/// Restores a secret written by <see cref="GetObjectData"/>.
		/// </summary>
		protected EncryptedString(SerializationInfo info, StreamingContext context)
		{
			string cipherText = info.GetString("Value");
			Value = string.IsNullOrEmpty(cipherText) ? string.Empty : Decrypt(cipherText);
		}

		/// <summary>
		/// Stores the secret encrypted.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Value", Value.Length == 0 ? string.Empty : Encrypt(Value));
		}

		/// <summary>
		/// The secret in clear text.
		/// </summary>
		[XmlIgnore]
		public string Value
		{
			get
			{
				if (_secureValue == null || _secureValue.Length == 0)
				{
					return string.Empty;
				}
				IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(_secureValue);
				try
				{
					return Marshal.PtrToStringUni(pointer);
				}
				finally
				{
					Marshal.ZeroFreeGlobalAllocUnicode(pointer);
				}
			}
			set
			{
				SecureString secure = new SecureString();
				foreach (char c in value ?? string.Empty)
				{
					secure.AppendChar(c);
				}
				secure.MakeReadOnly();
				_secureValue = secure;
			}
		}

		/// <summary>
		/// The secret as a read-only secure string.
		/// </summary>
		[XmlIgnore]
		public SecureString SecureValue
		{
			get { return _secureValue ?? (_secureValue = new SecureString()); }
		}

		/// <summary>
		/// Encrypts text: the result is Base64 of the IV followed by the cipher text.
		/// </summary>
		private static string Encrypt(string plainText)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = _key.Value;
				aes.GenerateIV();
				using (MemoryStream output = new MemoryStream())
				{
					output.Write(aes.IV, 0, aes.IV.Length);
					using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
						crypto.Write(bytes, 0, bytes.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		/// <summary>
		/// Decrypts text made by <see cref="Encrypt"/>.
		/// </summary>
		private static string Decrypt(string cipherText)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create())
			{
				aes.Key = _key.Value;
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using (MemoryStream input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
				using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
				using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the encrypted content of the current element and decrypts it.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				Value = string.Empty;
				return;
			}
			string cipherText = reader.ReadElementContentAsString();
			Value = cipherText.Length == 0 ? string.Empty : Decrypt(cipherText);
		}

		/// <summary>
		/// Writes the secret encrypted as the content of the current element.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			string value = Value;
			if (value.Length > 0)
			{
				writer.WriteString(Encrypt(value));
			}
		}
	}
}
