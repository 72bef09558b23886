using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Data.Core;

namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// A record set of a setup: the query read on one of the setup's connections, and the names its
	/// fields go by.
	/// </summary>
	public class RecordSetData
	{
		public RecordSetData()
		{
			this.AliasList = new List<AliasData>();
			this.LastKnownSchemaFieldList = new List<SchemaFieldData>();
		}

		/// <summary>
		/// The name of the connection: one of the setup's, or a connection file.
		/// </summary>
		[XmlAttribute]
		public string Connection { get; set; }

		/// <summary>
		/// The query of the record set.
		/// </summary>
		public string SQL { get; set; }

		[XmlAttribute]
		[DefaultValue(DatabaseReadMethod.AllRecords)]
		public DatabaseReadMethod ReadMethod { get; set; }

		/// <summary>
		/// Other names of the fields.
		/// </summary>
		[XmlArrayItem("Alias")]
		public List<AliasData> AliasList { get; set; }

		/// <summary>
		/// The fields of the record set when the setup was last written, in record set order.
		/// </summary>
		[XmlArrayItem("Field")]
		public List<SchemaFieldData> LastKnownSchemaFieldList { get; set; }
	}
}
