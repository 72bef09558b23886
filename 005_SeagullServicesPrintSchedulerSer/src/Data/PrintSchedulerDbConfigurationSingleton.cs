/*
 * Computes the location of the service's settings database file and its connection string, through
 * one eagerly created instance. The path is rebuilt on every read: it creates the Seagull,
 * Services and Data folders under the common application data folder as needed. It then names the
 * file after the port of the IPrintSchedulerService endpoint found in the executable's
 * configuration. Instances configured on different ports therefore use separate files, and
 * ConnectionString builds on DatabaseFilePath.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel.Configuration;
using Seagull.Services.PrintScheduler.Contracts;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    public sealed class PrintSchedulerDbConfigurationSingleton
    {
        #region Constants

        private const string _seagullFolder = "Seagull";
        private const string _servicesFolder = "Services";
        private const string _dataFolder = "Data";

        #endregion

        /// <summary>
        /// Created by the static initializer, so Instance needs no locking and returns the same
        /// object every time.
        /// </summary>
        private static readonly PrintSchedulerDbConfigurationSingleton _instance = new PrintSchedulerDbConfigurationSingleton();
        /// <summary>
        /// Filled with the bracketed port, so "[8000]" gives "PrintSchedulerDb[8000].sdf"; with no
        /// matching endpoint it yields "PrintSchedulerDb.sdf".
        /// </summary>
        private static string _dbFileTemplate = "PrintSchedulerDb{0}.sdf";

        private PrintSchedulerDbConfigurationSingleton()
        {
        }

        public static PrintSchedulerDbConfigurationSingleton Instance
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
                string dbDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                dbDirectory = Path.Combine(dbDirectory, _seagullFolder);
                // Each folder level is created in turn; failures are ignored, so the returned path
                // may point into a folder that does not exist.
                CreateDirectoryIfNeeded(dbDirectory);
                dbDirectory = Path.Combine(dbDirectory, _servicesFolder);
                CreateDirectoryIfNeeded(dbDirectory);
                dbDirectory = Path.Combine(dbDirectory, _dataFolder);
                CreateDirectoryIfNeeded(dbDirectory);

                string instanceID = FindInstanceName();

                string dbFile = string.Format(_dbFileTemplate, instanceID);

                return Path.Combine(dbDirectory, dbFile);
            }
        }

        public string ConnectionString
        {
            get
            {
                return "Data Source=" + DatabaseFilePath + ";Max Database Size=4091";
            }
        }

        /// <summary>
        /// Scans services and endpoints in configuration order and stops at the first endpoint
        /// whose contract is the full name of IPrintSchedulerService and whose address is set. Any
        /// exception gives an empty name.
        /// </summary>
        private string FindInstanceName()
        {
            string instanceName = string.Empty;
            try
            {
                var exeConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var serviceModelSectionGroup = ServiceModelSectionGroup.GetSectionGroup(exeConfiguration);
                if (serviceModelSectionGroup != null && serviceModelSectionGroup.Services != null)
                {
                    foreach (ServiceElement service in serviceModelSectionGroup.Services.Services)
                    {
                        foreach (ServiceEndpointElement endpoint in service.Endpoints)
                        {
                            if (endpoint.Contract == typeof(IPrintSchedulerService).FullName && null != endpoint.Address)
                            {
                                instanceName = "[" + endpoint.Address.Port.ToString() + "]";
                                return instanceName;
                            }
                        }
                    }
                }
            }
            catch
            {
                instanceName = string.Empty;
            }
            return instanceName;
        }

        private void CreateDirectoryIfNeeded(string folder)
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
    }
}
