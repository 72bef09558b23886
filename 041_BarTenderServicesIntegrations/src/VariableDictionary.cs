using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Seagull.Framework.Collections;

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Maintains a set of integration dictionary items in a format that is optimized for XML serialization. The integration dictionary allows you to associate a name with a value.
	/// </summary>
	public class VariableDictionary : DynamicConcurrentDictionary
	{
		/// <summary>
		/// Passes the item tag name to the base class; this type adds no state or behaviour of its
		/// own.
		/// </summary>
		public VariableDictionary(string itemXmlTagName) : base(itemXmlTagName)
		{
		}

		public VariableDictionary()
		{
		}
	}
}
