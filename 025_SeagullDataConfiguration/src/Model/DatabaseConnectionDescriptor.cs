namespace Seagull.Data.Configuration.Model
{
    using System.Data.Common;

    using Seagull.Data.Configuration.Interfaces;
    using Seagull.Data.Configuration.Model.SchemaProviders;
    using Seagull.Data.Core;

    /// <summary>   Describes a database connection by its kind and connection string. </summary>
    public class DatabaseConnectionDescriptor : IDatabaseConnectionDescriptor
    {
        /// <summary>   The parts of the connection string. </summary>
        private readonly DbConnectionStringBuilder _builder;

        /// <summary>   Initializes a new instance. </summary>
        /// <param name="connectionType">       The kind of the connection. </param>
        /// <param name="connectionString">     The connection string. </param>
        /// <param name="schemaProvider">       The reader of the connection's tables; null for the one that asks the connection. </param>
        /// <param name="odbcSyntax">           Whether the connection string is written in ODBC syntax. </param>
        public DatabaseConnectionDescriptor(ConnectionType connectionType, string connectionString, SchemaProvider schemaProvider, bool odbcSyntax)
        {
            this.DbConnectionType = connectionType;
            this.ConnectionString = connectionString;
            _builder = new DbConnectionStringBuilder(odbcSyntax) { ConnectionString = connectionString };
            this.SchemaProvider = schemaProvider ?? new SchemaProvider();
        }

        /// <summary>   Gets the kind of the connection. </summary>
        public ConnectionType DbConnectionType { get; private set; }

        /// <summary>   Gets the connection string. </summary>
        public string ConnectionString { get; private set; }

        /// <summary>   Gets the data source: the first of Data Source, Server, DSN and DBQ the connection string has; empty when it has none. </summary>
        public string DataSource
        {
            get
            {
                foreach (string keyword in new[] { "Data Source", "Server", "DSN", "DBQ" })
                {
                    object value;
                    if (_builder.TryGetValue(keyword, out value) && !string.IsNullOrEmpty(value as string))
                    {
                        return (string)value;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>   Gets the reader of the connection's tables. </summary>
        public SchemaProvider SchemaProvider { get; private set; }
    }
}
