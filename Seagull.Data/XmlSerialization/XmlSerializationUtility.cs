using System;
using System.Collections.Generic;
using System.IO;
using Seagull.Data.Core;
using Seagull.Framework.Serialization;

namespace Seagull.Data.XmlSerialization.XmlSerializationUtility
{
	/// <summary>
	/// Resolves the parts of a database setup that it names.
	/// </summary>
	public static class XmlSerializationUtility
	{
		/// <summary>
		/// The connection a record set names: the setup's connection of that name (case ignored), else
		/// the connection file of that name in <paramref name="databaseConnectionsPath"/> (or the path
		/// itself when no folder is given). Null, with <see cref="DatabaseErrorCode.ConnectionNotFound"/>,
		/// when there is neither.
		/// </summary>
		public static DatabaseConnectionData GetDatabaseConnectionData(string connection, List<DatabaseConnectionData> databaseConnections, string databaseConnectionsPath, out DatabaseErrorCode errorCode, out string errorMessage)
		{
			errorCode = DatabaseErrorCode.None;
			errorMessage = string.Empty;
			DatabaseConnectionData data = databaseConnections == null ? null : databaseConnections.Find(item => string.Equals(item.Name, connection, StringComparison.OrdinalIgnoreCase));
			if (data != null)
			{
				return data;
			}

			string fileName = string.IsNullOrEmpty(databaseConnectionsPath) ? connection : Path.Combine(databaseConnectionsPath, connection ?? string.Empty);
			if (!string.IsNullOrEmpty(connection) && File.Exists(fileName))
			{
				return Serializer.FromString<DatabaseConnectionData>(File.ReadAllText(fileName));
			}

			errorCode = DatabaseErrorCode.ConnectionNotFound;
			errorMessage = string.Format("The database connection \"{0}\" was not found.", connection);
			return null;
		}
	}
}
