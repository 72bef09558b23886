namespace Seagull.Data.Configuration.Model
{
    using Seagull.Data.Configuration.Interfaces;
    using Seagull.Data.Core;

    /// <summary>   Describes a record set: its connection and the syntax of the connection's SQL. </summary>
    public class RecordSetDescriptor
    {
        /// <summary>   Gets or sets the connection. </summary>
        public IDatabaseConnectionDescriptor Connection { get; set; }

        /// <summary>   Gets the kind of the connection. </summary>
        public ConnectionType DbConnectionType
        {
            get { return Connection.DbConnectionType; }
        }

        /// <summary>   Gets or sets the syntax of the connection's SQL. </summary>
        public SyntaxHelper SyntaxHelper { get; set; }
    }
}
