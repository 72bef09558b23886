using System;
using System.Data;

namespace Seagull.BtSystem
{
	/// <summary>
	/// How SetServiceProperties takes the new options document.
	/// </summary>
	public enum PropertiesActions
	{
		/// <summary>Only what differs from the old document is taken over.</summary>
		Default,
	}

	public enum SetPropertiesResult
	{
		NoErrors,
		HadErrors,
	}

	/// <summary>
	/// What a database login may do, as found by trying it, and the error that stopped the test.
	/// </summary>
	[Serializable]
	public class DbAccess
	{
		public bool CanInsert { get; set; }

		public bool CanUpdate { get; set; }

		public bool CanSelect { get; set; }

		public bool CanDelete { get; set; }

		/// <summary>Null when every step succeeded.</summary>
		public string ErrorMessage { get; set; }
	}

	/// <summary>
	/// The configuration of the system data service, as its remote clients read and change it. The
	/// options travel as the XML text of an <see cref="XmlDataService"/>.
	/// </summary>
	public interface IServerProperties
	{
		string GetServiceProperties(bool connectToDb, int connectionTimeout, object data);

		SetPropertiesResult SetServiceProperties(string xmlNew, string xmlOld, PropertiesActions action, int connectionTimeout, object data);

		DataTable GetDatabaseSchema(object data);

		string TestConnection(object data);

		string TestConnection(string connectionString, bool testDbVersion, object data);

		DbAccess TestDbAccess(string connectionString, bool testDbVersion, object data);

		bool IsDbUpgradeRequired(string sConnectionString);

		int ExpectedSchemaVersion();
	}
}
