using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Caliburn.Micro;
using Seagull.Data;
using Seagull.Data.Core;
using Seagull.Data.Configuration;
using Seagull.Data.Configuration.Interfaces;
using Seagull.Data.Configuration.Model;
using Seagull.Data.Configuration.Model.SchemaProviders;
using Seagull.Data.Configuration.Utility;
using Seagull.Data.Databases;
using Seagull.Data.RecordSets;
using Seagull.Data.XmlSerialization;
using Seagull.Data.XmlSerialization.XmlSerializationUtility;
using Seagull.Framework.Collections;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.Properties;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.Librarian.LocationSetup;
using Seagull.Wpf;
using Seagull.Wpf.Controls.AttachedProperties;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Wpf.Settings;
using INotification = Seagull.Wpf.Mvvm.Services.INotification;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Static helpers over serialized database setup strings. Most of them swallow exceptions and
    /// return an empty string, false, or the original input.
    /// </summary>
    public class DatabaseHelper
    {
        #region Fields
        /// <summary>
        /// Keyed by the whole setup string, so any edit to the setup produces a new entry. Only
        /// non-null interfaces are stored, and entries are never removed.
        /// </summary>
        private static Dictionary<string, DatabaseInterface> _dbConnectionDataMap = new Dictionary<string, DatabaseInterface>();
        #endregion

        #region Static Public Functions
        /// <summary>
        /// Show database connection setup wizard to get the database connection information string.
        /// Database setup information. This information is used by the database WIL copy adapter
        /// </summary>
        /// <param name="connectionInfoString">
        /// If database setup information is not empty, this function will look up the real connection
        /// string of current database and store it using connectionInfoString as key, other wise it will
        /// return the real connection string stored in connectionInfoString.
        /// </param>
        /// <param name="defaultConnectionType">
        /// Default connection type to show in the wizard.
        /// </param>
        public static bool ShowDatabaseSetupWizard(ref string connectionInfoString, ConnectionType defaultConnectionType = ConnectionType.NotSet)
        {
            try
            {
                BusyCursor.Wait();
                DatabaseConfigurationManager dbConfigurationManager = new DatabaseConfigurationManager();

                // Create default options for database configuration.
                DatabaseConfigurationOptions options = new DatabaseConfigurationOptions()
                {
                    OwnerHandle = new System.Windows.Interop.WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle,
                    ShowInTaskbar = false,
                    UseInternalBootStrapper = false,
                    SetupXML = connectionInfoString,
                    SettingsService = new SettingsBase(new IntegrationBuilderSettingsProvider()),
                    SelectedConnectionType = defaultConnectionType,
                    AlwaysStoreCredentials = true
                };
                // For sample-file setup, the text connection page shows the sample-file caption
                // instead of its usual title.
                if (defaultConnectionType == ConnectionType.SampleFileSetup)
                {
                    options.CustomSettings = new DynamicDictionary();
                    options.CustomSettings["TextConnectionPageViewModel.DisplayName"] = Resources.SelectSampleFile;
                }

                DotNetLocationManager locationMgr = new DotNetLocationManager();
                // This is the same location that GetPrimaryDatabaseInterface resolves connection
                // files from.
                options.DatabaseConnectionsPath = locationMgr.GetLocation("BarTender", "Database Connections");

                if (dbConfigurationManager.ConfigureDatabaseSetup(options))
                {
                    // The ref argument changes only on success. A cancelled wizard leaves it
                    // untouched and returns false.
                    connectionInfoString = options.SetupXML;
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
        /// Get list of table name for current connecton setting.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <param name="excludePrimaryTable">If true, primary table will be excluded.</param>
        /// <returns>List of table name.</returns>
        public static ObservableCollection<string> GetTableList(string connectionInfo, bool excludePrimaryTable)
        {
            ObservableCollection<string> tables = new ObservableCollection<string>();

            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    // Returns null for multi record set setups. The next call then throws, and the
                    // catch leaves the list empty.
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);
                    using (DbConnection dbConnection = dbInterface.CreateDbConnection())
                    {
                        ConfigurationFactoryBase factory = new ConfigurationFactoryBase();
                        IDatabaseConnectionDescriptor descriptor = factory.CreateConnectionDescriptor(dbInterface.DatabaseType, dbInterface.ConnectionString, null, false);

                        List<TableDescriptor> tableDescriptors = new List<TableDescriptor>();
                        Exception exception = null;
                        // Get all table names from current database connection.
                        dbConnection.Open();
                        // On failure the list stays empty, and the out exception is ignored.
                        if (descriptor.SchemaProvider.ReadTables(dbConnection, tableDescriptors, out exception, false))
                        {
                            tableDescriptors.Sort();
                            tableDescriptors.ForEach(item => tables.Add(item.Name));
                        }
                    }
                }
            }
            catch
            {
                // Discard any database exceptions.
            }

            // If this is invoked from the database query control, we need to remove the primary table from the query.
            // Primary table is already marked as primary, we should not duplicate the display.
            if (excludePrimaryTable)
            {
                try
                {
                    // This runs even if listing failed. Remove on a name that is not in the list
                    // does nothing.
                    using (var seagullDataRecordSet = new SeagullDataRecordSet(connectionInfo, ""))
                    {
                        if (seagullDataRecordSet.PrimaryRecordSet != null && !seagullDataRecordSet.PrimaryRecordSet.HasError)
                        {
                            List<FieldName> fieldNames;
                            seagullDataRecordSet.PrimaryRecordSet.GetSchema(out fieldNames);
                            if (fieldNames != null && fieldNames.Count > 0)
                            {
                                // The primary table is taken from the first schema field, and only
                                // its first occurrence is removed.
                                tables.Remove(fieldNames[0].TableName);
                            }
                        }
                    }
                }
                catch
                {
                    // Discard any database exceptions.
                }
            }

            return tables;
        }

        /// <summary>
        /// Get all table field name list.
        /// </summary>
        /// <param name="connectionInfo">Current database information list.</param>
        /// <returns>Table field name list but variable name.</returns>
        public static ObservableCollection<string> GetTableFieldList(string connectionInfo)
        {
            return new ObservableCollection<string>(SeagullDataHelper.GetTableFieldList(connectionInfo));
        }

        /// <summary>
        /// Get readable name of current database type.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>String representation of curernt database type.</returns>
        public static string GetDbTypeName(string connectionInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);
                    // A null interface (a multi record set or a parse failure) falls through to
                    // the "not set up" text. Only an exception yields an empty string.
                    if (dbInterface != null)
                    {
                        return DatabaseConfigurationHelper.GetConnectionTypeName(dbInterface.DatabaseType, true);
                    }
                }

                return Resources.DatabaseIntegration_ConnectionNotSetup;
            }
            catch
            {
                // Discard any database exceptions.
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the data source path.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>Data source path.</returns>
        public static string GetDataSourceName(string connectionInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);
                    if (dbInterface != null)
                    {
                        ConfigurationFactoryBase factory = new ConfigurationFactoryBase();
                        IDatabaseConnectionDescriptor descriptor = factory.CreateConnectionDescriptor(dbInterface.DatabaseType, dbInterface.ConnectionString, null, false);
                        // Text and SAP IDoc file descriptors hold their path separately from
                        // DataSource.
                        if (descriptor is TextFileConnectionDescriptor)
                        {
                            return (descriptor as TextFileConnectionDescriptor).PathName;
                        }
                        else if (descriptor is SAPIDocFileConnectionDescriptor)
                        {
                            return (descriptor as SAPIDocFileConnectionDescriptor).IDocFilePathName;
                        }

                        return descriptor.DataSource;
                    }
                }

                return Resources.DatabaseIntegration_ConnectionNotSetup;
            }
            catch
            {
                // Discard any database exceptions.
            }

            return string.Empty;
        }

        /// <summary>
        /// Check to see if the database can support update opertation.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>True if the database can support update operation, false otherwise.</returns>
        public static bool CanSupportUpdate(string connectionInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(connectionInfo))
                {
                    // An empty setup reports true so that no warning appears before any connection
                    // exists.
                    return true;// Say yes at this time so we won't display the warning at load time.
                }

                DatabaseInterface dbInterface = GetPrimaryDatabaseInterface(connectionInfo);
                // Any type not listed gives false without opening a record set. A null interface
                // throws here and also ends as false.
                bool canSupportUpdate = dbInterface.DatabaseType == ConnectionType.ExcelSetup
                                     || dbInterface.DatabaseType == ConnectionType.CustomDll
                                     || dbInterface.DatabaseType == ConnectionType.CustomDot_NET
                                     || dbInterface.DatabaseType == ConnectionType.ODBCSetup
                                     || dbInterface.DatabaseType == ConnectionType.ODataSetup
                                     || dbInterface.DatabaseType == ConnectionType.OleDBSetup
                                     || dbInterface.DatabaseType == ConnectionType.XMLSetup
                                     || dbInterface.DatabaseType == ConnectionType.SAPIDocSetup;
                // Short-circuits, so the costlier key check runs only for the listed types.
                return canSupportUpdate && HasPrimaryKeyForUpdate(connectionInfo);
            }
            catch
            {
                // Ignore any database exceptions.
            }
         
            return false;
        }
        
        /// <summary>
        /// Checks to see if this is a multi record set connection.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>True if this is a multi record set connection.</returns>
        public static bool IsMultipleRecordSets(string connectionInfo)
        {
            try
            {
                // Make sure connection info is setup.
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    // This only parses the string and opens no connection. A parse failure returns
                    // false.
                    DatabaseSetupData config = Serializer.FromString<DatabaseSetupData>(connectionInfo);

                    return config.GetPrimaryRecordSetData() is MultiRecordSetData;
                }
            }
            catch
            {
                // Discard any exception.
            }

            return false;
        }

        /// <summary>
        /// Check to see if current configuration string is valid or not.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>true if current configuration is valid, false otherwise.</returns>
        public static bool IsConnectionInfoValid(string connectionInfo)
        {
            try
            {
                // Empty input throws inside and maps to false. Multi record sets also give false,
                // because their interface is null.
                return GetPrimaryDatabaseInterface(connectionInfo) != null;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Static Private Functions
        /// <summary>
        /// Get primary database interface descriptor.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>Current database interface.</returns>
        private static DatabaseInterface GetPrimaryDatabaseInterface(string connectionInfo)
        {
            if (string.IsNullOrEmpty(connectionInfo))
            {
                // Empty strings are rejected with this exception too, not only null.
                throw new ArgumentNullException("connectionInfo");
            }

            // A cache hit skips parsing. Failures are never cached, so they are retried on every
            // call.
            if (_dbConnectionDataMap.ContainsKey(connectionInfo))
            {
                return _dbConnectionDataMap[connectionInfo];
            }

            try
            {
                DatabaseSetupData config = Serializer.FromString<DatabaseSetupData>(connectionInfo);

                // Check to see if this is a multi record set connection.
                if (config.GetPrimaryRecordSetData() is MultiRecordSetData)
                {
                    // Cannot work with multi record sets in this way
                    return null;
                }

                DotNetLocationManager locMgr = new DotNetLocationManager();
                string dbConnLocation = locMgr.GetLocation("BarTender", "Database Connections");
                DatabaseErrorCode error;
                string message;
                // The error code and message are ignored. Failure shows up only as an exception or
                // a null interface.
                DatabaseConnectionData data = XmlSerializationUtility.GetDatabaseConnectionData(config.GetPrimaryRecordSetData().Connection, config.DatabaseConnections, dbConnLocation, out error, out message);

                DatabaseInterface dbInterface = DatabaseInterfaceFactory.CreateDatabaseInterface(data, config.GetPrimaryRecordSetData());
                if (dbInterface != null)
                {
                    _dbConnectionDataMap[connectionInfo] = dbInterface;
                }
                return dbInterface;
            }
            catch
            {
                // Discard any database exceptions.
            }

            return null;
        }

        /// <summary>
        /// Get the value from the last record for given field name.
        /// </summary>
        /// <param name="connectionInfo">Database connection setup information.</param>
        /// <param name="fieldName">Field name to be retrieved.</param>
        /// <param name="cancelToken">Cancellation token.</param>
        /// <returns>String value of the field name if there is any, Empty string otherwise.</returns>
        public static string GetLastFieldValue(string connectionInfo, string fieldName, CancellationToken cancelToken)
        {
            try
            {
                if (!string.IsNullOrEmpty(connectionInfo))
                {
                    List<FieldName> fieldNames = null;

                    using (SeagullDataRecordSet seagullDataRecordSet = new SeagullDataRecordSet(connectionInfo, "") { DetectionMethod = new AllRecordsDbDetectionMethod() })
                    {
                        if (seagullDataRecordSet.PrimaryRecordSet != null && !seagullDataRecordSet.PrimaryRecordSet.HasError)
                        {
                            DataTable schemaTable = seagullDataRecordSet.PrimaryRecordSet.GetSchema(out fieldNames);

                            // Return immediately if we've been canceled.
                            if (cancelToken.IsCancellationRequested)
                            {
                                return string.Empty;
                            }

                            // Single-table setups match on bare column names, and multi-table
                            // setups on table plus column, without brackets.
                            bool singleTable = SeagullDataHelper.IsSingleTable(fieldNames);
                            // Set up any special field information.
                            var relevantPart = RelevantFieldNamePart.TableNameAndColumnNameWithoutBrackets;
                            if (singleTable)
                            {
                                relevantPart = RelevantFieldNamePart.ColumnNameWithoutBrackets;
                            }

                            DataRow dataRow = null;
                            // With the last-record read method, the code jumps near the end
                            // instead of reading every row.
                            if (seagullDataRecordSet.PrimaryRecordSet.GetDatabaseRecordSet(0).ReadMethod == DatabaseReadMethod.LastRecord)
                            {
                                //Since the DTSpeedReadMethod.LastRecord has no effect for current version of
                                //Excel and ODBC WIL, when this method is used, we need to go to the last record
                                //as it is done in SeagullDataBase.

                                int recordsNumber = seagullDataRecordSet.PrimaryRecordSet.NumRecords;

                                // If there is at least one record in the dataset...
                                if (recordsNumber > 0)
                                {
                                    //If there is more than only one record, go to the beginning of the last record.
                                    if (recordsNumber > 1)
                                    {
                                        // With 5 records this is GoToRecord(3), one before the
                                        // last index 4, so the next ReadNextRow reads the last
                                        // row.
                                        seagullDataRecordSet.PrimaryRecordSet.GoToRecord(recordsNumber - 2);
                                    }

                                    dataRow = seagullDataRecordSet.PrimaryRecordSet.ReadNextRow(schemaTable, fieldNames);
                                }
                            }
                            else
                            {
                                // Find the object within the given table.
                                DataRow tempRow = seagullDataRecordSet.PrimaryRecordSet.ReadNextRow(schemaTable, fieldNames);
                                // Keeps the last non-null row. Cancelling stops the scan, and the
                                // return below then yields an empty string.
                                while (tempRow != null && !cancelToken.IsCancellationRequested)
                                {
                                    dataRow = tempRow;
                                    tempRow = seagullDataRecordSet.PrimaryRecordSet.ReadNextRow(schemaTable, fieldNames);
                                }
                            }

                            if (dataRow != null)
                            {
                                // Assumes fieldNames is in the same order as the row's columns,
                                // since the index addresses dataRow.
                                int index = 0;
                                foreach (FieldName fieldItem in fieldNames)
                                {
                                    // Set before the comparison so the display name uses the form
                                    // chosen above.
                                    fieldItem.RelevantPart = relevantPart;
                                    // The match ignores case, and the first matching field wins.
                                    if (string.Compare(fieldItem.DisplayNameWithoutBrackets, fieldName, true) == 0)
                                    {
                                        return (cancelToken.IsCancellationRequested) ? string.Empty : dataRow[index].ToString();
                                    }
                                    index++;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Discard any database exceptions.
            }

            return string.Empty;
        }

        /// <summary>
        /// Check to see if the database has primary key defined. This is necessary for update operation.
        /// </summary>
        /// <param name="connectionInfo">Database setup information.</param>
        /// <returns>True if the database has primary key defined.</returns>
        public static bool HasPrimaryKeyForUpdate(string connectionInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(connectionInfo))
                {
                    return false;
                }

                using (SeagullDataRecordSet seagullDataRecordSet = new SeagullDataRecordSet(connectionInfo, "") { DetectionMethod = new AllRecordsDbDetectionMethod() })
                {
                    // PrimaryRecordSet is not checked for null here. If it is null, the catch
                    // returns false.
                    DbDataAdapter dataAdapter = seagullDataRecordSet.PrimaryRecordSet.GetDatabaseRecordSet(0).DbDataAdapter;

                    if (dataAdapter != null)
                    {
                        DataSet dataSet = new DataSet();
                        // SchemaType.Source reads key and column metadata without loading any
                        // rows.
                        DataTable[] dataTables = dataAdapter.FillSchema(dataSet, SchemaType.Source);

                        if (dataTables != null && dataTables.Length > 0)
                        {
                            // Only the first returned table is examined.
                            if (dataTables[0].PrimaryKey.Length > 0)
                            {
                                return true;
                            }

                            // Without a declared primary key, a unique or auto-increment column is
                            // accepted as a key.
                            foreach (DataColumn column in dataTables[0].Columns)
                            {
                                if (column.Unique || column.AutoIncrement)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Discard any database exceptions.
            }

            return false;
        }

        /// <summary>
        /// Check to see if the input connection string has invalid database field name. If it does, create alias for the
        /// field and use alias name instead.  
        /// </summary>
        /// <param name="connectionInfo">Database connection setup information.</param>
        /// <returns>Database connection setup information.</returns>
        public static string CorrectTextDBFieldNames(string connectionInfo)
        {
            try
            {
                // Null or unparsable input throws, and the catch returns it unchanged.
                DatabaseSetupData config = Serializer.FromString<DatabaseSetupData>(connectionInfo);
                RecordSetData primaryRecordSetData = config.GetPrimaryRecordSetData();

                // Check to see if this is a multi record set connection.
                if ((primaryRecordSetData == null) || (primaryRecordSetData is MultiRecordSetData))
                {
                    return connectionInfo;
                }

                //Get variables list from current connection.
                var variableInfoList = SeagullDataHelper.GetTableFieldVariableList(connectionInfo).ToArray();
                // With no fields there is nothing to alias, so the input is returned as is.
                if (variableInfoList.Length <= 0)
                {
                    return connectionInfo;
                }

                // Make sure the alias list exists.
                if (primaryRecordSetData.AliasList == null)
                {
                    primaryRecordSetData.AliasList = new List<AliasData>();
                }

                StringBuilder message = new StringBuilder();
                // The pattern comes from the application resource "VariableNameRegEx". If that
                // resource is missing, FindResource throws and the input is returned unchanged.
                Regex validVariableRegex = new Regex(System.Windows.Application.Current.FindResource("VariableNameRegEx") as string);
                for (int i = 0; i < variableInfoList.Length; i++)
                {
                    // Whitespace is removed before matching, so spaces alone never make a name
                    // invalid.
                    if (validVariableRegex.IsMatch(Regex.Replace(variableInfoList[i].VariableName, @"\s", "")))
                        continue;

                    //Display user message.
                    if (message.Length == 0)
                    {
                        // The first invalid field adds the heading. Later ones first end the
                        // previous line, because AppendFormat adds no line break.
                        message.AppendLine(Resources.Msg_InvalidFieldNameWarning);
                    }
                    else
                    {
                        message.AppendLine();
                    }

                    // Aliases use the 1-based position, so the third field becomes "Field3". The
                    // index i is assumed to address the same field in both lists.
                    string aliasName = string.Format("Field{0}", i + 1);
                    string fieldName = primaryRecordSetData.LastKnownSchemaFieldList[i].Name;
                    // Finds an existing field-name alias that has the invalid name and targets
                    // this field.
                    AliasData aliasItem = primaryRecordSetData.AliasList.Find(x => x.Name.Equals(variableInfoList[i].VariableName) && x.Type == AliasType.FieldName && fieldName.Contains(x.Target));
                    if (aliasItem != null)
                    {
                        // Removed so the field does not end up with two aliases, and the message
                        // names the old alias.
                        primaryRecordSetData.AliasList.Remove(aliasItem);
                        message.AppendFormat(Resources.Msg_InvalidFieldNameToAlias, aliasItem.Name, aliasName);
                    }
                    else
                    {
                        message.AppendFormat(Resources.Msg_InvalidFieldNameToAlias, variableInfoList[i].VariableName, aliasName);
                    }

                    //Add action alias name.
                    primaryRecordSetData.AliasList.Add(new AliasData()
                    {
                        Name = aliasName,
                        Target = fieldName,
                        Type = AliasType.FieldName
                    });
                }

                // When every name is valid, the input is returned without re-serializing.
                if (message.Length == 0)
                {
                    return connectionInfo;
                }

                // One warning lists every renamed field, then the setup is re-serialized with the
                // new aliases.
                IoC.Get<INotification>().Notify(message.ToString(), Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Warning, NotificationResult.OK);
                return Serializer.ToString(config);
            }
            catch
            {
                // if there is any exception, just silently return original connection string.
                return connectionInfo;
            }
        }
        #endregion
    }
}
