using Seagull.Data.XmlSerialization;

namespace Seagull.Data.Databases
{
	/// <summary>
	/// Creates the database interface of a record set.
	/// </summary>
	public static class DatabaseInterfaceFactory
	{
		/// <summary>
		/// The interface of the record set on the connection; null when there is no connection.
		/// </summary>
		public static DatabaseInterface CreateDatabaseInterface(DatabaseConnectionData connectionData, RecordSetData recordSetData)
		{
			return connectionData == null ? null : new DatabaseInterface(connectionData, recordSetData);
		}
	}
}
