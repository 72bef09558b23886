using System.Collections.Generic;
using System.Xml.Serialization;

namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// A database setup as the database setup wizard writes it (the setup XML of an integration or an
	/// action): the connections and the record sets read on them.
	/// </summary>
	public class DatabaseSetupData
	{
		public DatabaseSetupData()
		{
			this.DatabaseConnections = new List<DatabaseConnectionData>();
			this.RecordSets = new List<RecordSetData>();
		}

		[XmlElement("DatabaseConnection")]
		public List<DatabaseConnectionData> DatabaseConnections { get; set; }

		[XmlElement("RecordSet", typeof(RecordSetData))]
		[XmlElement("MultiRecordSet", typeof(MultiRecordSetData))]
		public List<RecordSetData> RecordSets { get; set; }

		/// <summary>
		/// The record set the setup reads first; null when it has none.
		/// </summary>
		public RecordSetData GetPrimaryRecordSetData()
		{
			return this.RecordSets.Count > 0 ? this.RecordSets[0] : null;
		}
	}
}
