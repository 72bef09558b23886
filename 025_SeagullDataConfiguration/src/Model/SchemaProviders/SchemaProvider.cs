namespace Seagull.Data.Configuration.Model.SchemaProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>   Reads the tables of a database from the Tables schema collection of its connection. </summary>
    public class SchemaProvider
    {
        /// <summary>   Adds a descriptor of each table the Tables collection of the open connection lists. </summary>
        /// <param name="connection">           The open connection. </param>
        /// <param name="tables">               The list the tables are added to. </param>
        /// <param name="exception">            The exception that stopped the reading; null when none did. </param>
        /// <param name="includeSystemTables">  Whether the tables the provider types as system tables are added too. </param>
        /// <returns>   False when the tables could not be read. </returns>
        public virtual bool ReadTables(DbConnection connection, List<TableDescriptor> tables, out Exception exception, bool includeSystemTables)
        {
            exception = null;
            try
            {
                DataTable schema = connection.GetSchema("Tables");
                foreach (DataRow row in schema.Rows)
                {
                    string tableType = schema.Columns.Contains("TABLE_TYPE") ? row["TABLE_TYPE"] as string : null;
                    if (includeSystemTables || tableType == null || tableType.IndexOf("SYSTEM", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        tables.Add(new TableDescriptor((string)row["TABLE_NAME"]));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }
    }
}
