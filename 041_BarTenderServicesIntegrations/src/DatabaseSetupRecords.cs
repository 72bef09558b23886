using System;
using System.Data;
using System.Data.Common;
using Seagull.Data.Core;
using Seagull.Data.Databases;
using Seagull.Data.XmlSerialization;
using Seagull.Data.XmlSerialization.XmlSerializationUtility;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// The records of a database setup (the setup XML an integration or an action holds as its
    /// connection information), read through the database interface of its primary record set.
    /// </summary>
    internal static class DatabaseSetupRecords
    {
        /// <summary>
        /// The database interface of the setup's primary record set, on the connection the setup names.
        /// A data source given replaces the connection's own (the file a text connection reads).
        /// </summary>
        /// <exception cref="InvalidOperationException">The setup has no single record set, or its connection is not found.</exception>
        internal static DatabaseInterface CreatePrimaryDatabaseInterface(string connectionInfo, string dataSource = null)
        {
            DatabaseSetupData setup = Serializer.FromString<DatabaseSetupData>(connectionInfo);
            RecordSetData recordSetData = setup.GetPrimaryRecordSetData();
            if (recordSetData == null || recordSetData is MultiRecordSetData)
            {
                throw new InvalidOperationException("The database setup has no single record set.");
            }

            DatabaseErrorCode errorCode;
            string errorMessage;
            DatabaseConnectionData connection = XmlSerializationUtility.GetDatabaseConnectionData(recordSetData.Connection, setup.DatabaseConnections, string.Empty, out errorCode, out errorMessage);
            if (connection == null)
            {
                throw new InvalidOperationException(errorMessage);
            }

            if (dataSource != null)
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
                builder["Data Source"] = dataSource;
                connection = new DatabaseConnectionData { Name = connection.Name, Type = connection.Type, ProviderName = connection.ProviderName, ConnectionString = builder.ConnectionString };
            }

            return DatabaseInterfaceFactory.CreateDatabaseInterface(connection, recordSetData);
        }

        /// <summary>
        /// Reads every record of the record set's query into a record set of one table, whose columns are
        /// named and typed as the fields are. The table is named as given, else after the table the
        /// fields come from.
        /// </summary>
        internal static DbRecordSet Read(DatabaseInterface database, string tableName = null)
        {
            using (DatabaseRecordSet records = database.CreateDatabaseRecordSet())
            using (IDataReader reader = records.ExecuteReader())
            {
                DataTable schema = reader.GetSchemaTable();
                if (tableName == null && schema != null && schema.Columns.Contains("BaseTableName") && schema.Rows.Count > 0)
                {
                    tableName = schema.Rows[0]["BaseTableName"] as string;
                }

                var table = new DataTable(string.IsNullOrEmpty(tableName) ? "Records" : tableName);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                }

                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }

                var recordSet = new DbRecordSet();
                recordSet.Tables.Add(table);
                return recordSet;
            }
        }

        /// <summary>
        /// The data source (file) of a text connection's connection string.
        /// </summary>
        internal static string GetDataSource(DatabaseInterface database)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = database.ConnectionString };
            object dataSource;
            return builder.TryGetValue("Data Source", out dataSource) ? Convert.ToString(dataSource) : string.Empty;
        }
    }
}
