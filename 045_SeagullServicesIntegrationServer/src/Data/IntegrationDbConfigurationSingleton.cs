/*
 * Builds the location and connection string of a per-instance local database file. The path is
 * rebuilt on every read: it walks down under the common application-data folder, creating each
 * level if it is missing, and names the file after the port of the first configured WCF endpoint
 * for IIntegrationService. Two services with different ports therefore get separate files.
 * Configuration or directory errors are swallowed, so the path is always returned, with an empty
 * instance part when no port is found.
 */
using System;
using System.Configuration;
using System.ServiceModel.Configuration;
using System.IO;
using System.ServiceModel;
using Seagull.Services.Integration.Contracts.Management;

namespace Seagull.Services.Integration.Server.Data 
{
    public sealed class IntegrationDbConfigurationSingleton
    {
        /// <summary>
        /// Created eagerly when the type is first used; the private constructor leaves Instance as
        /// the only way to get an object.
        /// </summary>
        private static readonly IntegrationDbConfigurationSingleton _instance = new IntegrationDbConfigurationSingleton();
        private static string _dbFileTemplate = "IntegrationDb{0}.sdf";

        const string _seagullFolder = "Seagull";
        const string _servicesFolder = "Services";
        const string _dataFolder = "Data";

        private IntegrationDbConfigurationSingleton()
        {
        }

        #region Public Properties

        public static IntegrationDbConfigurationSingleton Instance
        {
            get
            {
                return _instance;
            }
        }

        public string DatabaseFilePath
        {
            get
            {
                var databaseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                databaseFolder = Path.Combine(databaseFolder, _seagullFolder);
                // Each level is created before the next is combined, so the nested folders exist
                // once the path is returned, unless creation failed silently.
                CreateDirectoryIfNeeded(databaseFolder);

                databaseFolder = Path.Combine(databaseFolder, _servicesFolder);
                CreateDirectoryIfNeeded(databaseFolder);

                databaseFolder = Path.Combine(databaseFolder, _dataFolder);
                CreateDirectoryIfNeeded(databaseFolder);

                var instanceName = FindInstanceName();

                // With an endpoint on port 8080 this gives "IntegrationDb[8080].sdf"; with no
                // matching endpoint the empty instance name gives "IntegrationDb.sdf".
                string dataFileName = string.Format(_dbFileTemplate, instanceName);

                return Path.Combine(databaseFolder, dataFileName);
            }
        }

        public string ConnectionString
        {
            get 
            {
                // Reads DatabaseFilePath on each call, so every connection string read re-checks
                // the folders and re-reads the service configuration.
                return "Data Source=" + DatabaseFilePath + ";Max Database Size=4091";
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the port in square brackets from the first endpoint, across all services in
        /// order, whose contract is the full name of IIntegrationService and whose address is set.
        /// Returns an empty string if none matches or if reading the configuration throws.
        /// </summary>
        string FindInstanceName()
        {
            string portId;
            try
            {
                var exeConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var group = ServiceModelSectionGroup.GetSectionGroup(exeConfig);

                if (group != null && group.Services != null)
                {
                    foreach (ServiceElement o in group.Services.Services)
                    {
                        foreach (ServiceEndpointElement endpointElement in o.Endpoints)
                        {
                            if ((endpointElement.Contract == typeof(IIntegrationService).FullName) && (endpointElement.Address != null))
                            {
                                portId = "[" + endpointElement.Address.Port.ToString() + "]";

                                return portId;
                            }
                        }
                    }
                }

                portId = string.Empty;
            }
            catch
            {
                portId = string.Empty;
            }

            return portId;
        }

        /// <summary>
        /// Any error from checking or creating the folder is ignored, so a missing folder shows up
        /// only when the database file is later opened.
        /// </summary>
        void CreateDirectoryIfNeeded(string folder)
        {
            try
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
            catch
            {
            }
        }
#endregion
    }
}
