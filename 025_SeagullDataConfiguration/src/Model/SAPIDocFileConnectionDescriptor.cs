namespace Seagull.Data.Configuration.Model
{
    using System.Data.Common;

    using Seagull.Data.Configuration.Model.SchemaProviders;
    using Seagull.Data.Core;

    /// <summary>   Describes the connection to a SAP IDoc file, whose connection string names the IDoc file (IDocFile) and the parser file of its IDoc type. </summary>
    public class SAPIDocFileConnectionDescriptor : DatabaseConnectionDescriptor
    {
        /// <summary>   Initializes a new instance. </summary>
        /// <param name="connectionString">     The connection string. </param>
        /// <param name="schemaProvider">       The reader of the connection's tables; null for the one that asks the connection. </param>
        public SAPIDocFileConnectionDescriptor(string connectionString, SchemaProvider schemaProvider)
            : base(ConnectionType.SAPIDocSetup, connectionString, schemaProvider, false)
        {
        }

        /// <summary>   Gets the path of the IDoc file. </summary>
        public string IDocFilePathName
        {
            get
            {
                object value;
                return new DbConnectionStringBuilder { ConnectionString = this.ConnectionString }.TryGetValue("IDocFile", out value) ? (string)value : string.Empty;
            }
        }
    }
}
