using System.Xml.Serialization;
using Seagull.Data.Core;

namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// A database connection of a setup, or of a connection file.
	/// </summary>
	public class DatabaseConnectionData
	{
		/// <summary>
		/// The name the record sets know the connection by.
		/// </summary>
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public ConnectionType Type { get; set; }

		/// <summary>
		/// The invariant name of the ADO.NET data provider of a <see cref="ConnectionType.CustomDot_NET"/> connection.
		/// </summary>
		[XmlAttribute]
		public string ProviderName { get; set; }

		public string ConnectionString { get; set; }
	}
}
