namespace Seagull.Data.Configuration.Interfaces
{
    using Seagull.Data.Core;

    /// <summary>   Describes the database connection of a record set. </summary>
    public interface IDatabaseConnectionDescriptor
    {
        /// <summary>   Gets the kind of the connection. </summary>
        ConnectionType DbConnectionType { get; }

        /// <summary>   Gets the connection string. </summary>
        string ConnectionString { get; }
    }
}
