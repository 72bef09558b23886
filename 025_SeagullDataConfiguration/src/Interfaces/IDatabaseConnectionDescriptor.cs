namespace Seagull.Data.Configuration.Interfaces
{
    using Seagull.Data.Configuration.Model.SchemaProviders;
    using Seagull.Data.Core;

    /// <summary>   Describes the database connection of a record set. </summary>
    public interface IDatabaseConnectionDescriptor
    {
        /// <summary>   Gets the kind of the connection. </summary>
        ConnectionType DbConnectionType { get; }

        /// <summary>   Gets the connection string. </summary>
        string ConnectionString { get; }

        /// <summary>   Gets the data source the connection string names (server, file or data source name). </summary>
        string DataSource { get; }

        /// <summary>   Gets the reader of the connection's tables. </summary>
        SchemaProvider SchemaProvider { get; }
    }
}
