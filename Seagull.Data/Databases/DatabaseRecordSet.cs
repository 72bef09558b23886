using System;
using System.Data;
using System.Data.Common;
using Seagull.Data.Core;

namespace Seagull.Data.Databases
{
	/// <summary>
	/// The query of a record set on one database connection: its reader, and the provider's data adapter
	/// over the same query.
	/// </summary>
	public class DatabaseRecordSet : IDisposable
	{
		private readonly DbConnection _connection;
		private readonly string _sql;

		/// <param name="connection">The connection the query is read on (opened when first read).</param>
		/// <param name="sql">The query.</param>
		/// <param name="dbDataAdapter">The provider's adapter over the query on a connection of its own; null when the provider has none.</param>
		/// <param name="readMethod">How the records are read.</param>
		public DatabaseRecordSet(DbConnection connection, string sql, DbDataAdapter dbDataAdapter, DatabaseReadMethod readMethod)
		{
			_connection = connection;
			_sql = sql;
			this.DbDataAdapter = dbDataAdapter;
			this.ReadMethod = readMethod;
		}

		public DatabaseReadMethod ReadMethod { get; private set; }

		public DbDataAdapter DbDataAdapter { get; private set; }

		/// <summary>
		/// Runs the query and returns a reader of its records from the first.
		/// </summary>
		public IDataReader ExecuteReader()
		{
			if (_connection.State != ConnectionState.Open)
			{
				_connection.Open();
			}

			DbCommand command = _connection.CreateCommand();
			command.CommandText = _sql;
			return command.ExecuteReader();
		}

		/// <summary>
		/// Closes the connections of the query and of the adapter.
		/// </summary>
		public void Dispose()
		{
			_connection.Dispose();
			if (this.DbDataAdapter != null && this.DbDataAdapter.SelectCommand != null && this.DbDataAdapter.SelectCommand.Connection != null)
			{
				this.DbDataAdapter.SelectCommand.Connection.Dispose();
			}
		}
	}
}
