using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Seagull.Data.Core;
using Seagull.Data.TextFileClient;
using Seagull.Data.XmlSerialization;

namespace Seagull.Data.Databases
{
	/// <summary>
	/// The database of a record set: its connection, opened through the ADO.NET data provider of the
	/// connection type, and the record set's query on it.
	/// </summary>
	public class DatabaseInterface
	{
		private readonly DatabaseConnectionData _connectionData;
		private readonly RecordSetData _recordSetData;

		internal DatabaseInterface(DatabaseConnectionData connectionData, RecordSetData recordSetData)
		{
			_connectionData = connectionData;
			_recordSetData = recordSetData;
		}

		public ConnectionType DatabaseType
		{
			get { return _connectionData.Type; }
		}

		public string ConnectionString
		{
			get { return _connectionData.ConnectionString; }
		}

		/// <summary>
		/// Creates a closed connection to the database.
		/// </summary>
		/// <exception cref="NotSupportedException">No data provider reads the connection type here.</exception>
		public DbConnection CreateDbConnection()
		{
			DbConnection connection = this.GetProviderFactory().CreateConnection();
			connection.ConnectionString = this.ConnectionString;
			return connection;
		}

		/// <summary>
		/// Creates the record set's query on a new connection, with the provider's data adapter over the
		/// same query on a connection of its own.
		/// </summary>
		public DatabaseRecordSet CreateDatabaseRecordSet()
		{
			DbDataAdapter adapter = this.GetProviderFactory().CreateDataAdapter();
			if (adapter != null)
			{
				adapter.SelectCommand = this.CreateDbConnection().CreateCommand();
				adapter.SelectCommand.CommandText = _recordSetData.SQL;
			}

			return new DatabaseRecordSet(this.CreateDbConnection(), _recordSetData.SQL, adapter, _recordSetData.ReadMethod);
		}

		private DbProviderFactory GetProviderFactory()
		{
			switch (this.DatabaseType)
			{
				case ConnectionType.OleDb:
				case ConnectionType.Access:
				case ConnectionType.ExcelSetup:
				case ConnectionType.OleDBSetup:
					return OleDbFactory.Instance;
				case ConnectionType.Odbc:
				case ConnectionType.ODBCSetup:
					return OdbcFactory.Instance;
				case ConnectionType.SqlServer:
					return SqlClientFactory.Instance;
				case ConnectionType.CustomDot_NET:
					return DbProviderFactories.GetFactory(_connectionData.ProviderName);
				case ConnectionType.Text:
				case ConnectionType.SampleFileSetup:
					return TextFileClientFactory.Instance;
				default:
					throw new NotSupportedException(string.Format("No data provider reads {0} connections here.", this.DatabaseType));
			}
		}
	}
}
