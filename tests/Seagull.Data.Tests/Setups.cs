using System;
using System.IO;
using Seagull.Data.Core;
using Seagull.Data.XmlSerialization;
using Seagull.Framework.Serialization;

namespace Seagull.Data.Tests
{
	/// <summary>
	/// Setup XML as the database setup writes it, over files in a folder of the test's own.
	/// </summary>
	public abstract class Setups : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "Seagull.Data.Tests-" + Guid.NewGuid().ToString("N"));

		protected Setups()
		{
			Directory.CreateDirectory(this.Folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.Folder, true);
		}

		/// <summary>
		/// A setup of one record set, the query on one connection named "Connection".
		/// </summary>
		protected static string Setup(ConnectionType type, string connectionString, string sql, string providerName = null, Action<RecordSetData> recordSet = null)
		{
			var setup = new DatabaseSetupData();
			setup.DatabaseConnections.Add(new DatabaseConnectionData { Name = "Connection", Type = type, ConnectionString = connectionString, ProviderName = providerName });
			var recordSetData = new RecordSetData { Connection = "Connection", SQL = sql };
			if (recordSet != null)
			{
				recordSet(recordSetData);
			}

			setup.RecordSets.Add(recordSetData);
			return Serializer.ToString(setup);
		}

		/// <summary>
		/// A setup of a text file in the folder, written with the lines given.
		/// </summary>
		protected string TextSetup(string fileName, string text, string delimiter = ",", bool firstRecordHasFieldNames = true, Action<RecordSetData> recordSet = null)
		{
			string path = Path.Combine(this.Folder, fileName);
			File.WriteAllText(path, text);
			return Setup(ConnectionType.Text, "Data Source=" + path + ";Delimiter=" + delimiter + ";FirstRecordHasFieldNames=" + firstRecordHasFieldNames, "SELECT * FROM " + fileName, null, recordSet);
		}
	}
}
