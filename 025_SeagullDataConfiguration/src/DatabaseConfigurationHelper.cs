namespace Seagull.Data.Configuration
{
    using Seagull.Data.Core;

    /// <summary>   Names of the database setup's parts. </summary>
    public static class DatabaseConfigurationHelper
    {
        /// <summary>   Gets the name of a connection kind. </summary>
        /// <param name="connectionType">   The connection kind. </param>
        /// <param name="displayName">      True for the name shown to the user, false for the kind's own name. </param>
        /// <returns>   The name. </returns>
        public static string GetConnectionTypeName(ConnectionType connectionType, bool displayName)
        {
            if (!displayName)
            {
                return connectionType.ToString();
            }

            switch (connectionType)
            {
                case ConnectionType.OleDb:
                case ConnectionType.OleDBSetup:
                    return "OLE DB";
                case ConnectionType.Access:
                    return "Microsoft Access";
                case ConnectionType.SqlCE35:
                case ConnectionType.SqlCE40:
                case ConnectionType.SqlCE50:
                    return "SQL Server Compact";
                case ConnectionType.Odbc:
                case ConnectionType.ODBCSetup:
                    return "ODBC";
                case ConnectionType.SqlServer:
                    return "Microsoft SQL Server";
                case ConnectionType.Db2:
                    return "IBM DB2";
                case ConnectionType.Oracle:
                    return "Oracle";
                case ConnectionType.Text:
                    return "Text File";
                case ConnectionType.SampleFileSetup:
                    return "Sample Text File";
                case ConnectionType.ExcelSetup:
                    return "Microsoft Excel";
                case ConnectionType.CustomDot_NET:
                    return ".NET Data Provider";
                case ConnectionType.ODataSetup:
                    return "OData";
                case ConnectionType.XMLSetup:
                    return "XML";
                case ConnectionType.SAPIDocSetup:
                    return "SAP IDoc";
                default:
                    return connectionType.ToString();
            }
        }
    }
}
