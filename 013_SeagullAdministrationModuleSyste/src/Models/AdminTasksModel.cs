using System;
using System.Data.SqlClient;
using System.IO;
using Seagull.BtSystem;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess.SqlClient;
using Seagull.BtSystem.Support;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The administrative tasks on the system database, done by the system data service of this
    /// computer; the scheduled maintenance is run through the maintenance status model, which
    /// follows the run.
    /// </summary>
    public class AdminTasksModel : IAdminTasksModel
    {
        private readonly DataServiceClient _client;
        private readonly IMaintenanceStatusModel _maintenanceStatusModel;
        private string _backupPath;

        public AdminTasksModel(IMaintenanceStatusModel maintenanceStatusModel)
            : this(XmlDataService.LocalFileName, maintenanceStatusModel)
        {
        }

        internal AdminTasksModel(string optionsFile, IMaintenanceStatusModel maintenanceStatusModel)
        {
            _client = new DataServiceClient(optionsFile);
            _maintenanceStatusModel = maintenanceStatusModel;
            string archivePath;
            Utils.GetArchivePath(out archivePath);
            _backupPath = Path.Combine(archivePath, "Backup." + BtStrings.IDS_BACKUP_FILE_EXTENSION);
        }

        /// <summary>
        /// Gets the file last backed up to or restored from; at first, a file in the default
        /// archive folder.
        /// </summary>
        public string BackupPath
        {
            get { return _backupPath; }
        }

        /// <summary>
        /// Whether the server named by the stored connection string (without its instance) is this
        /// computer; false when no database is set up.
        /// </summary>
        public bool IsLocalServer
        {
            get
            {
                string dataSource;
                try
                {
                    dataSource = new SqlConnectionStringBuilder(_client.ReadOptions().Database.ConnectionString ?? string.Empty).DataSource;
                }
                catch (ArgumentException)
                {
                    return false;
                }
                return SqlDSNameHelper.IsLocalSQLServer(dataSource.Split('\\')[0]);
            }
        }

        public bool IsMaintenanceRunning
        {
            get { return _client.IsMaintenanceRunning(); }
        }

        public void BackupDatabase(string fileName)
        {
            _client.GetMaintenance().Backup(fileName);
            _backupPath = fileName;
        }

        public void RestoreDatabase(string fileName)
        {
            _client.GetMaintenance().Restore(fileName);
            _backupPath = fileName;
        }

        public void PurgeDatabase()
        {
            _client.GetMaintenance().Purge();
        }

        public void RunScheduledMaintenance()
        {
            _maintenanceStatusModel.RunScheduledMaintenance();
        }
    }
}
