namespace Seagull.Data.Configuration.Model
{
    using Seagull.Data.Configuration.Interfaces;
    using Seagull.Data.Configuration.Model.SchemaProviders;
    using Seagull.Data.Core;

    /// <summary>   Creates the descriptors of database connections. </summary>
    public class ConfigurationFactoryBase
    {
        /// <summary>   Creates the descriptor of a connection of the kind. </summary>
        /// <param name="connectionType">       The kind of the connection. </param>
        /// <param name="connectionString">     The connection string. </param>
        /// <param name="schemaProvider">       The reader of the connection's tables; null for the one that asks the connection. </param>
        /// <param name="odbcSyntax">           Whether the connection string is written in ODBC syntax (braces quote the values). </param>
        /// <returns>   A text file descriptor for text files, an IDoc file descriptor for SAP IDoc files, else a plain descriptor. </returns>
        public IDatabaseConnectionDescriptor CreateConnectionDescriptor(ConnectionType connectionType, string connectionString, SchemaProvider schemaProvider, bool odbcSyntax)
        {
            switch (connectionType)
            {
                case ConnectionType.Text:
                case ConnectionType.SampleFileSetup:
                    return new TextFileConnectionDescriptor(connectionType, connectionString, schemaProvider);
                case ConnectionType.SAPIDocSetup:
                    return new SAPIDocFileConnectionDescriptor(connectionString, schemaProvider);
                default:
                    return new DatabaseConnectionDescriptor(connectionType, connectionString, schemaProvider, odbcSyntax);
            }
        }
    }
}
