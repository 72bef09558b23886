using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Seagull.Framework.Serialization
{
	/// <summary>
	/// A string dictionary that XML serialization writes as <c>&lt;Item Name="key"&gt;value&lt;/Item&gt;</c> elements.
	/// </summary>
	[Serializable]
	public class SerializableStringDictionary : Dictionary<string, string>, IXmlSerializable
	{
		/// <inheritdoc/>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <inheritdoc/>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				string name = reader.GetAttribute("Name") ?? string.Empty;
				this[name] = reader.ReadElementContentAsString();
			}
			reader.ReadEndElement();
		}

		/// <inheritdoc/>
		public void WriteXml(XmlWriter writer)
		{
			foreach (KeyValuePair<string, string> item in this)
			{
				writer.WriteStartElement("Item");
				writer.WriteAttributeString("Name", item.Key);
				writer.WriteString(item.Value);
				writer.WriteEndElement();
			}
		}
	}
}
