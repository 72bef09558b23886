using System;
using System.Data.Common;

namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// An open connection to the vault database, closed by Dispose.
	/// </summary>
	internal class VaultConnection : IDisposable
	{
		private DbConnection _connection;

		/// <summary>
		/// Opens a connection with the configured connection string. A missing configuration
		/// throws the VaultException of VaultProvider (DbNotConfigured); a database that cannot be
		/// reached throws one with DbCantConnect.
		/// </summary>
		public VaultConnection()
		{
			_connection = VaultProvider.CreateConnection();
			try
			{
				_connection.Open();
			}
			catch (Exception ex)
			{
				_connection.Dispose();
				throw new VaultException(ex.Message, VaultException.Code.DbCantConnect, ex);
			}
		}

		/// <summary>
		/// A command on this connection; <paramref name="parameters"/> are pairs of name and value
		/// (null is sent as DBNull).
		/// </summary>
		public DbCommand CreateCommand(string sql, params object[] parameters)
		{
			DbCommand command = VaultProvider.CreateCommand();
			command.Connection = _connection;
			command.CommandText = sql;
			for (int i = 0; i + 1 < parameters.Length; i += 2)
			{
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = (string)parameters[i];
				parameter.Value = parameters[i + 1] ?? DBNull.Value;
				command.Parameters.Add(parameter);
			}
			return command;
		}

		public void Dispose()
		{
			if (_connection != null)
			{
				_connection.Dispose();
				_connection = null;
			}
		}
	}
}
