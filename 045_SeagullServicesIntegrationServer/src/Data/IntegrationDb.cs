/*
 * Groups the settings accessor and the integration file table behind one object. Each is created
 * once in the constructor, and the same instance comes back on every read. It also adds two
 * helpers that never throw: DeleteDatabase leaves the file in place on any error, and ConvertField
 * falls back to the type's default.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.Entity;
using Seagull.Framework.Extensions;
using Seagull.Services.Integration.Server.Properties;
using Seagull.Framework.Logging;


namespace Seagull.Services.Integration.Server.Data
{
    /// <summary>
    /// Provides access to the service settings and to the integration file table
    /// of the integration database.
    /// </summary>
    public class IntegrationDb
    {
        private ServiceSettings _serviceSettings;
        private IntegrationFileTable _integrationFileTable;

        /// <summary>
        /// Default constructor
        /// </summary>
        public IntegrationDb()
        {
            _serviceSettings = new ServiceSettings();
            _integrationFileTable = new IntegrationFileTable();
        }


        public ServiceSettings Settings
        {
            get { return _serviceSettings; }
        }

        public IntegrationFileTable IntegrationFiles
        {
            get { return _integrationFileTable; }
        }

        /// <summary>
        /// Deletes the entire database
        /// </summary>
        public void DeleteDatabase()
        {
            try
            {
                // Only the file at the configured DatabaseFilePath is removed; a missing file is a
                // no-op.
                if (File.Exists(IntegrationDbConfigurationSingleton.Instance.DatabaseFilePath))
                {
                    File.Delete(IntegrationDbConfigurationSingleton.Instance.DatabaseFilePath);

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing key or a failed conversion yields default(T), e.g. 0 for int or null for
        /// string, so callers can't tell a stored default from an absent field.
        /// </summary>
        public static T ConvertField<T>(string key, Dictionary<string, string> fields)
        {
            T item = default(T);

            try
            {
                item = fields[key].ChangeType<T>();
            }
            catch (Exception)
            {
            }
            return item;
        }

    }
}
