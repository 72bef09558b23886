/*
 * Static helpers that take a database connection-info string, which holds serialized setup text,
 * and answer questions about it: they open the setup dialog, list tables and fields, name the
 * connection type and data source, and check update support, multiple record sets, validity, the
 * last field value and key columns. Most go through GetPrimaryDatabaseInterface, which parses the
 * text, resolves the primary record set's connection and caches the resulting interface per string
 * in a static dictionary shared by every call. Others open a SeagullDataRecordSet on the same
 * text. Every public method except the dialog and the field list catches all exceptions and falls
 * back to an empty list, an empty string, false or a not-set-up caption.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Windows.Interop;
using Seagull.Data;
using Seagull.Data.Configuration;
using Seagull.Data.Configuration.Model;
using Seagull.Data.Configuration.Utility;
using Seagull.Data.Core;
using Seagull.Data.Databases;
using Seagull.Data.XmlSerialization;
using Seagull.Data.XmlSerialization.XmlSerializationUtility;
using Seagull.Framework.Collections;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations.Integrations;
using Seagull.Wpf;
using Seagull.Wpf.Settings;
using System.Windows;
using System.Threading;
using Seagull.Librarian.LocationSetup;

#endregion

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class DatabaseHelper
    {
        /// <summary>
        /// Keyed by the exact connection-info string. Entries are only ever added, and only for
        /// non-null interfaces, so a string that fails to resolve is parsed again on each call.
        /// </summary>
        private static Dictionary<string, DatabaseInterface> _dbConnectionDataMap
            = new Dictionary<string, DatabaseInterface>();

        /// <summary>
        /// Initialize database connection
        /// </summary>
        public static bool ShowDatabaseSetupWizard(
            ref string connectionInfoString, ConnectionType defaultConnectionType = default(ConnectionType))
        {
            // Opens the configuration dialog seeded with the current setup text. If the user
            // confirms, the edited text replaces connectionInfoString and true is returned;
            // otherwise the string is left as it was and false is returned. Exceptions are not
            // caught here, so they reach the caller.
            try
            {
                BusyCursor.Wait();
                DatabaseConfigurationManager dbCon = new DatabaseConfigurationManager();
                // The main window's handle owns the dialog, and SelectedConnectionType preselects
                // the connection type passed in.
                DatabaseConfigurationOptions dbOptions = new DatabaseConfigurationOptions()
                {
                    OwnerHandle = new WindowInteropHelper(Application.Current.MainWindow).Handle,
                    ShowInTaskbar = false,
                    UseInternalBootStrapper = false,
                    SetupXML = connectionInfoString,
                    SettingsService = new SettingsBase(new IntegrationBuilderSettingsProvider()) as IWpfWindowSettingService,
                    SelectedConnectionType = defaultConnectionType,
                };

                // The text page's display name is replaced with the sample-file caption only for
                // text-file connections.
                if (defaultConnectionType == ConnectionType.TextFileText)
                {
                    dbOptions.CustomSettings = new DynamicDictionary();
                    dbOptions.CustomSettings["TextConnectionPageViewModel.DisplayName"] = Resources.SelectSampleFile;
                }

                // The dialog is pointed at the same connections folder that
                // GetPrimaryDatabaseInterface later uses to resolve saved connections.
                Seagull.Librarian.LocationSetup.DotNetLocationManager locationManager = new Seagull.Librarian.LocationSetup.DotNetLocationManager();
                dbOptions.DatabaseConnectionsPath
                        = locationManager.GetLocation("BarTender",
                                                      "Database Connections");

                if (dbCon.ConfigureDatabaseSetup(dbOptions))
                {
                    connectionInfoString = dbOptions.SetupXML;
                    return true;
                }
            }
            finally
            {
                BusyCursor.Wait();
            }
            return false;
        }

        /// <summary>
        /// Get table name list
        /// </summary>
        /// <param name="connectionInfo">Connection info</param>
        public static ObservableCollection<string> GetTableList(string connectionInfo, bool excludePrimaryTable)
        {
            // The list is filled in two separately guarded stages. A failure in either one keeps
            // whatever was collected so far, so the result may be empty but is never null.
            ObservableCollection<string> tables = new ObservableCollection<string>();

            // Get table name list
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);
                    using (DbConnection dbCon = dbInterface.CreateDbConnection())
                    {
                        ConfigurationFactoryBase confFac = new ConfigurationFactoryBase();
                        var connectionDesc
                                   = confFac.CreateConnectionDescriptor(dbInterface.DatabaseType,
                                                                        dbInterface.ConnectionString,
                                                                        null,
                                                                        false);
                        var tableList = new List<TableDescriptor>();
                        Exception exception = null;

                        // read tables
                        dbCon.Open();
                        // Names are added only when ReadTables reports success, in the order
                        // produced by sorting the descriptors.
                        if (connectionDesc.SchemaProvider.ReadTables(dbCon, tableList, out exception, false))
                        {
                            tableList.Sort();

                            tableList.ForEach(item => tables.Add(item.Name));
                        }
                    }
                }
            }
            catch
            {
            }

            // Remove primary table
            if (excludePrimaryTable)
            {
                try
                {
                    List<FieldName> nameList = null;
                    // The primary table is taken to be the table of the first field in the primary
                    // record set's schema. Remove drops only the first matching name and does
                    // nothing if the name is absent.
                    using (SeagullDataRecordSet recordSet = new SeagullDataRecordSet(connectionInfo))
                    {
                        if (recordSet.PrimaryRecordSet != null && !recordSet.PrimaryRecordSet.HasError)
                        {
                            recordSet.PrimaryRecordSet.GetSchema(out nameList);

                            if (nameList != null && nameList.Count > 0)
                            {
                                tables.Remove(nameList[0].TableName);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return tables;
        }

        /// <summary>
        /// Get table fields list
        /// </summary>
        public static ObservableCollection<string> GetTableFieldList(string connectionInfo)
        {
            // Unlike the other helpers this one has no catch, so anything thrown by the delegated
            // call reaches the caller.
            return new ObservableCollection<string>(SeagullDataHelper.GetTableFieldList(connectionInfo));
        }

        /// <summary>
        /// Get connect type name
        /// </summary>
        /// <param name="connectionInfo">Connection info</param>
        public static string GetDbTypeName(string connectionInfo)
        {
            // There are three outcomes: the connection type name; the not-set-up caption when the
            // string is empty or no interface is produced, which includes multi-record-set setups;
            // or an empty string if something throws.
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);

                    if (dbInterface != null)
                    {
                        return DatabaseConfigurationHelper.GetConnectionTypeName(
                            dbInterface.DatabaseType, true);
                    }
                }

                return Resources.DatabaseIntegration_ConnectionNotSetup;
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Get data source name
        /// </summary>
        /// <param name="connectionInfo">Connection info</param>
        public static string GetDataSourceName(string connectionInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);

                    if (dbInterface != null)
                    {
                        ConfigurationFactoryBase confFac = new ConfigurationFactoryBase();
                        var connectionDesc
                               = confFac.CreateConnectionDescriptor(dbInterface.DatabaseType,
                                                                    dbInterface.ConnectionString,
                                                                    null,
                                                                    false);

                        // File-based connections report a file path instead of a data source,
                        // either the text file path or the IDoc file path; every other descriptor
                        // reports DataSource.
                        if (connectionDesc is TextFileConnectionDescriptor)
                            return (connectionDesc as TextFileConnectionDescriptor).PathName;
                        else if (connectionDesc is SAPIDocFileConnectionDescriptor)
                            return (connectionDesc as SAPIDocFileConnectionDescriptor).IDocFilePathName;
                        else
                            return connectionDesc.DataSource;
                    }
                }

                return Resources.DatabaseIntegration_ConnectionNotSetup;
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// When the action model ID is used to the update order,
        /// to see if the current Connectting supports the updated.
        /// </summary>
        /// <returns>True: support, False: not .</returns>
        public static bool CanSupportUpdate(string connectionInfo)
        {
            try
            {
                // An empty string counts as supporting update.
                if (string.IsNullOrEmpty(connectionInfo))
                {
                    return true;
                }

                DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);

                // Only these seven connection types qualify. A null interface, from a
                // multi-record-set or unresolvable setup, throws on this line and the catch turns
                // that into false.
                bool typeAddUpdateAction
                    = dbInterface.DatabaseType == ConnectionType.SqlServer ||
                      dbInterface.DatabaseType == ConnectionType.OleDb ||
                      dbInterface.DatabaseType == ConnectionType.SeagullOdbc ||
                      dbInterface.DatabaseType == ConnectionType.Vistadb ||
                      dbInterface.DatabaseType == ConnectionType.MySql ||
                      dbInterface.DatabaseType == ConnectionType.Sqlite ||
                      dbInterface.DatabaseType == ConnectionType.Firebird;

                // Because of short-circuiting, the record set for the key check is opened only for
                // a qualifying type.
                return typeAddUpdateAction && HasPrimaryKeyForUpdate(connectionInfo);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Is current connection string has multiple record sets
        /// </summary>
        public static bool IsMultipleRecordSets(string connectionInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    // The setup text is parsed here on every call, not read from the cache; any
                    // parse failure ends in the catch and returns false.
                    var dataSetupData = Serializer.FromString<DatabaseSetupData>(connectionInfo);
                    return dataSetupData.GetPrimaryRecordSetData() is MultiRecordSetData;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Is connection information string is valid
        /// </summary>
        public static bool IsConnectionInfoValid(string connectionInfo)
        {
            try
            {
                // Valid means an interface was produced. Empty input throws ArgumentNullException
                // and multi-record-set setups return null, so both of those give false.
                var db = GetPrimaryDatabaseInterface(connectionInfo);
                return db != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Create DatabaseInterface
        /// </summary>
        /// <param name="connectionInfo">Connection info</param>
        static DatabaseInterface GetPrimaryDatabaseInterface(string connectionInfo)
        {
            // Callers that catch rely on this throw for empty input, and an empty string never
            // reaches the cache.
            if (string.IsNullOrEmpty(connectionInfo))
            {
                throw new ArgumentNullException("connectionInfo");
            }

            // Find in history cache
            if (_dbConnectionDataMap.ContainsKey(connectionInfo))
            {
                return _dbConnectionDataMap[connectionInfo];
            }

            try
            {
                // Convert connection information string to database setup data object
                var dataSetupData = Serializer.FromString<DatabaseSetupData>(connectionInfo);

                // Multi-record-set setups return null before any connection data is resolved, and
                // nothing is cached for them.
                if (dataSetupData.GetPrimaryRecordSetData() is MultiRecordSetData)
                {
                    return null;
                }

                // Get database conection data by database setup data
                DatabaseErrorCode errorCode;
                string errorDetails;

                Seagull.Librarian.LocationSetup.DotNetLocationManager locationManager = new Seagull.Librarian.LocationSetup.DotNetLocationManager();
                string defaultConnectionDirectory
                        = locationManager.GetLocation("BarTender",
                                                      "Database Connections");
                // Named connections are resolved against the setup's own connection list and the
                // default folder. The error code and details are not inspected, so a failure shows
                // up only as a null or thrown result.
                var dataConnectionData = dataSetupData.GetPrimaryRecordSetData().Connection.GetDatabaseConnectionData(
                    dataSetupData.DatabaseConnections, defaultConnectionDirectory, out errorCode, out errorDetails);

                // Create a database interface
                var dbInterface = DatabaseInterfaceFactory.CreateDatabaseInterface(
                    dataConnectionData, dataSetupData.GetPrimaryRecordSetData().SelectCommand);

                // Save database interface into history cache
                if (dbInterface != null)
                {
                    _dbConnectionDataMap[connectionInfo] = dbInterface;
                }

                return dbInterface;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Get last field value in database
        /// </summary>
        public static string GetLastFieldValue(string connectionInfo, string fieldName, CancellationToken cancelToken)
        {
            // Reads every row of the primary record set and returns the named column of the last
            // row. It returns an empty string when the input is empty, the record set has an
            // error, there are no rows, the field is not found, execution is cancelled, or
            // anything throws.
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    List<FieldName> nameList;
                    using (SeagullDataRecordSet recordSet = new SeagullDataRecordSet(connectionInfo))
                    {
                        if (recordSet.PrimaryRecordSet != null && !recordSet.PrimaryRecordSet.HasError)
                        {
                            var schema = recordSet.PrimaryRecordSet.GetSchema(out nameList);

                            // If the user cancelled execution, return an empty value.
                            if (cancelToken.IsCancellationRequested)
                            {
                                return string.Empty;
                            }

                            // Each field visited below gets its RelevantPart set to the full field
                            // name when the schema has a single table, and otherwise to the
                            // display name without brackets.
                            bool isSingleTable = SeagullDataHelper.IsSingleTable(nameList);

                            RelevantFieldNamePart relevantFieldName = isSingleTable
                                                                          ? RelevantFieldNamePart.FullFieldName
                                                                          : RelevantFieldNamePart.DisplayNameWithoutBrackets;
                            // Get record
                            DataRow lastRow = null;
                            // Only the most recent row is kept. Cancellation stops the loop early,
                            // and the check on the return below then yields an empty string.
                            for (var dr = recordSet.PrimaryRecordSet.ReadNextRow(schema, nameList);
                                 dr != null && !cancelToken.IsCancellationRequested;
                                 dr = recordSet.PrimaryRecordSet.ReadNextRow(schema, nameList))
                            {
                                lastRow = dr;
                            }

                            if (lastRow != null)
                            {
                                // A field's position in nameList is used as its column index in
                                // the row. Example: with names Id and Name, fieldName "name"
                                // matches at index 1 without regard to case, so lastRow[1] is
                                // returned.
                                int fieldIndex = 0;
                                foreach (var name in nameList)
                                {
                                    name.RelevantPart = relevantFieldName;

                                    if (string.Compare(name.DisplayNameWithoutBrackets, fieldName, true) == 0)
                                    {
                                        return cancelToken.IsCancellationRequested ? string.Empty : lastRow[fieldIndex].ToString();
                                    }

                                    fieldIndex++;
                                }
                            }

                        }
                    }
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// to see if if referenced table has primary key. Database Update integration support primary key for update.
        /// </summary>
        /// <param name="connectionInfo">Connection information</param>
        /// <returns>True: having . False:none.</returns>
        public static bool HasPrimaryKeyForUpdate(string connectionInfo)
        {
            // Returns true when the first table of the primary record set has a primary key or,
            // failing that, any column that is unique or auto-incrementing. It returns false on
            // empty input, a missing adapter or any exception.
            try
            {
                if (string.IsNullOrEmpty(connectionInfo))
                {
                    return false;
                }

                using (SeagullDataRecordSet recordSet = new SeagullDataRecordSet(connectionInfo))
                {
                    // Set detect method to read all records for fast speed
                    recordSet.DetectionMethod = new AllRecordsDbDetectionMethod();

                    // Only the first database record set of the primary record set is examined.
                    var dbDataAdapter = recordSet.PrimaryRecordSet.GetDatabaseRecordSet(0).DbDataAdapter;
                    if (dbDataAdapter != null)
                    {
                        DataSet dst = new DataSet();
                        // FillSchema reads the schema without any rows, including key, unique and
                        // auto-increment information; SchemaType.Source ignores the adapter's
                        // table mappings.
                        System.Data.DataTable[] dataTables = dbDataAdapter.FillSchema(dst, SchemaType.Source);

                        if (dataTables != null && dataTables.Length > 0)
                        {
                            if (dataTables[0].PrimaryKey.Length > 0)
                            {
                                return true;
                            }

                            foreach (DataColumn col in dataTables[0].Columns)
                            {
                                if (col.Unique || col.AutoIncrement)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return false;
        }
    }
}
