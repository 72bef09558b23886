namespace Seagull.Data.Configuration.Model
{
    using Seagull.Data.Configuration.Model.SchemaProviders;
    using Seagull.Data.Core;

    /// <summary>   Describes the connection to a delimited text file, whose connection string names the file as its data source. </summary>
    public class TextFileConnectionDescriptor : DatabaseConnectionDescriptor
    {
        /// <summary>   Initializes a new instance. </summary>
        /// <param name="connectionType">       The kind of the connection. </param>
        /// <param name="connectionString">     The connection string. </param>
        /// <param name="schemaProvider">       The reader of the connection's tables; null for the one that asks the connection. </param>
        public TextFileConnectionDescriptor(ConnectionType connectionType, string connectionString, SchemaProvider schemaProvider)
            : base(connectionType, connectionString, schemaProvider, false)
        {
        }

        /// <summary>   Gets the path of the text file. </summary>
        public string PathName
        {
            get { return this.DataSource; }
        }
    }
}
