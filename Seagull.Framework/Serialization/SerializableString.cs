using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Seagull.Framework.Serialization
{
	/// <summary>
	/// A string that survives XML serialization whatever characters it holds: text that XML cannot
	/// carry (control characters, carriage returns) is written as Base64 with Encoding="Base64".
	/// </summary>
	public class SerializableString : IXmlSerializable
	{
		private const string EncodingAttribute = "Encoding";
		private const string Base64 = "Base64";

		/// <summary>
		/// Creates an empty string.
		/// </summary>
		public SerializableString()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Creates the string with a value.
		/// </summary>
		public SerializableString(string value)
		{
			Value = value ?? string.Empty;
		}

		/// <summary>
		/// The text.
		/// </summary>
		public string Value { get; set; }

		/// <summary>Converts from a string.</summary>
		public static implicit operator SerializableString(string value)
		{
			return new SerializableString(value);
		}

		/// <summary>Converts to a string; null stays null.</summary>
		public static implicit operator string(SerializableString value)
		{
			return value == null ? null : value.Value;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return Value;
		}

		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the whole current element, leaving the reader after it.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			bool base64 = reader.GetAttribute(EncodingAttribute) == Base64;
			if (reader.IsEmptyElement)
			{
				reader.Read();
				Value = string.Empty;
				return;
			}
			string text = reader.ReadElementContentAsString();
			Value = base64 ? Encoding.UTF8.GetString(Convert.FromBase64String(text)) : text;
		}

		/// <summary>
		/// Writes the content of the current element.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			string value = Value ?? string.Empty;
			if (NeedsEncoding(value))
			{
				writer.WriteAttributeString(EncodingAttribute, Base64);
				writer.WriteString(Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
			}
			else
			{
				writer.WriteString(value);
			}
		}

		private static bool NeedsEncoding(string value)
		{
			foreach (char c in value)
			{
				if ((c < 0x20 && c != '\t' && c != '\n') || c == 0xFFFE || c == 0xFFFF || char.IsSurrogate(c))
				{
					return true;
				}
			}
			return false;
		}
	}
}
