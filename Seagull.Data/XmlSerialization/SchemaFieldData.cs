using System.Xml.Serialization;

namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// A field of a record set's schema.
	/// </summary>
	public class SchemaFieldData
	{
		/// <summary>
		/// The full name of the field ("Table.Column", or the column when the table is not known).
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }
	}
}
