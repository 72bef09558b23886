using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Seagull.Data.Core
{
	/// <summary>
	/// The data types that a connection type's provider reports (its DataTypes schema collection),
	/// read once per connection type and kept for the life of the process.
	/// </summary>
	public sealed class ProviderDataTypesSingleton
	{
		private static readonly ProviderDataTypesSingleton _instance = new ProviderDataTypesSingleton();

		private readonly Dictionary<ConnectionType, DataTable> _dataTypes = new Dictionary<ConnectionType, DataTable>();

		private ProviderDataTypesSingleton()
		{
		}

		public static ProviderDataTypesSingleton Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Adds to <paramref name="prefixSuffixSet"/> the literal prefix and suffix of each of the provider's
		/// data types whose .NET type (full name) is in <paramref name="typeNames"/>, such as ("'", "'") or
		/// ("#", "#"). Types without a prefix or suffix and pairs already in the set are passed over.
		/// False when the provider or its data types cannot be had.
		/// </summary>
		public bool GetPrefixSuffixSet(ConnectionType connectionType, List<string> typeNames, List<Tuple<string, string>> prefixSuffixSet, string connectionString)
		{
			DataTable dataTypes;
			lock (_dataTypes)
			{
				if (!_dataTypes.TryGetValue(connectionType, out dataTypes))
				{
					dataTypes = ReadDataTypes(connectionType, connectionString);
					if (dataTypes == null)
						return false;

					_dataTypes[connectionType] = dataTypes;
				}
			}

			foreach (DataRow row in dataTypes.Rows)
			{
				if (!typeNames.Contains(row[DbMetaDataColumnNames.DataType] as string))
					continue;

				string prefix = row[DbMetaDataColumnNames.LiteralPrefix] as string;
				string suffix = row[DbMetaDataColumnNames.LiteralSuffix] as string;
				if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(suffix))
					continue;

				var pair = Tuple.Create(prefix ?? string.Empty, suffix ?? string.Empty);
				if (!prefixSuffixSet.Contains(pair))
					prefixSuffixSet.Add(pair);
			}

			return true;
		}

		/// <summary>
		/// Opens a connection of the type's provider and reads its DataTypes collection; null when that fails.
		/// </summary>
		private static DataTable ReadDataTypes(ConnectionType connectionType, string connectionString)
		{
			string invariantName = GetProviderInvariantName(connectionType);
			if (invariantName == null || string.IsNullOrEmpty(connectionString))
				return null;

			try
			{
				using (DbConnection connection = DbProviderFactories.GetFactory(invariantName).CreateConnection())
				{
					connection.ConnectionString = connectionString;
					connection.Open();
					return connection.GetSchema(DbMetaDataCollectionNames.DataTypes);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The ADO.NET provider of a connection type; null for the types read by the suite's own file clients.
		/// </summary>
		private static string GetProviderInvariantName(ConnectionType connectionType)
		{
			switch (connectionType)
			{
				case ConnectionType.OleDb:
				case ConnectionType.Access:
					return "System.Data.OleDb";
				case ConnectionType.SqlCE35:
					return "System.Data.SqlServerCe.3.5";
				case ConnectionType.SqlCE40:
					return "System.Data.SqlServerCe.4.0";
				case ConnectionType.Odbc:
					return "System.Data.Odbc";
				case ConnectionType.SqlServer:
					return "System.Data.SqlClient";
				case ConnectionType.Db2:
					return "IBM.Data.DB2";
				case ConnectionType.Oracle:
					return "System.Data.OracleClient";
				default:
					return null;
			}
		}
	}
}
