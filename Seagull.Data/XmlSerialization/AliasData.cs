using System.Xml.Serialization;

namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// Another name of a part of a record set.
	/// </summary>
	public class AliasData
	{
		/// <summary>
		/// The name used in place of the target's.
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>
		/// The full name of what the alias names.
		/// </summary>
		[XmlAttribute]
		public string Target { get; set; }

		[XmlAttribute]
		public AliasType Type { get; set; }
	}
}
