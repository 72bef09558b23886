using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Seagull.Framework.Collections
{
	/// <summary>
	/// Named values (variables) safe for use from several threads, reachable also as dynamic members
	/// (<c>variables.Name</c>). XML serialization writes each value as text in an element named by the item
	/// tag with a Name attribute. In text, a variable is referred to as its name between percent signs,
	/// for example <c>%Count%</c>.
	/// </summary>
	public class DynamicConcurrentDictionary : DynamicObject, IXmlSerializable
	{
		private static readonly Regex _variableReference = new Regex(@"%[^%\s]+%", RegexOptions.Compiled);

		/// <summary>
		/// Creates an empty dictionary whose items are written as "Variable" elements.
		/// </summary>
		public DynamicConcurrentDictionary()
			: this("Variable")
		{
		}

		/// <summary>
		/// Creates an empty dictionary whose items are written as <paramref name="itemXmlTagName"/> elements.
		/// </summary>
		public DynamicConcurrentDictionary(string itemXmlTagName)
		{
			VariableTagName = itemXmlTagName;
			Dictionary = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Name of the element that XML serialization writes for each value.
		/// </summary>
		public string VariableTagName { get; set; }

		/// <summary>
		/// The values by name (names ignore case).
		/// </summary>
		[XmlIgnore]
		public ConcurrentDictionary<string, object> Dictionary { get; private set; }

		/// <summary>
		/// Number of values.
		/// </summary>
		public int Count
		{
			get { return Dictionary.Count; }
		}

		/// <summary>
		/// The value of a name; null when the name is not set.
		/// </summary>
		public object this[string name]
		{
			get
			{
				object value;
				return Dictionary.TryGetValue(name, out value) ? value : null;
			}
			set { Dictionary[name] = value; }
		}

		/// <summary>
		/// Copies every value of <paramref name="other"/> into this dictionary, replacing values of the same name.
		/// </summary>
		public void MergeFrom(DynamicConcurrentDictionary other)
		{
			if (other == null)
			{
				return;
			}
			foreach (KeyValuePair<string, object> pair in other.Dictionary)
			{
				Dictionary[pair.Key] = pair.Value;
			}
		}

		/// <summary>
		/// Removes every value.
		/// </summary>
		public void Clear()
		{
			Dictionary.Clear();
		}

		/// <summary>
		/// Removes a name; true when it was set.
		/// </summary>
		public bool Remove(string name)
		{
			object value;
			return Dictionary.TryRemove(name, out value);
		}

		/// <summary>
		/// True when the text still refers to a variable (<c>%Name%</c>).
		/// </summary>
		public static bool HasUnresolvedVariables(string text)
		{
			return !string.IsNullOrEmpty(text) && _variableReference.IsMatch(text);
		}

		/// <summary>
		/// True when the text begins with a variable reference (<c>%Name%...</c>).
		/// </summary>
		public static bool StartWithUnresolvedVariable(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			Match match = _variableReference.Match(text);
			return match.Success && match.Index == 0;
		}

		/// <summary>
		/// A value as one line of message text: null is empty, and line breaks and tabs are shown as
		/// \r, \n and \t.
		/// </summary>
		public static string ConvertToMessageString(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			return value.ToString().Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
		}

		/// <inheritdoc/>
		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			result = this[binder.Name];
			return true;
		}

		/// <inheritdoc/>
		public override bool TrySetMember(SetMemberBinder binder, object value)
		{
			this[binder.Name] = value;
			return true;
		}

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
			foreach (KeyValuePair<string, object> pair in Dictionary.OrderBy(pair => pair.Key, StringComparer.OrdinalIgnoreCase))
			{
				writer.WriteStartElement(VariableTagName);
				writer.WriteAttributeString("Name", pair.Key);
				writer.WriteString(Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
		}
	}
}
