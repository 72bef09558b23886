namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The administrative tasks on the system database: backup, restore, purge and maintenance.
    /// </summary>
    public interface IAdminTasksModel
    {
        /// <summary>
        /// Gets the backup file used last.
        /// </summary>
        string BackupPath { get; }

        /// <summary>
        /// Gets a value indicating whether the database server runs on this computer, so that its
        /// files can be picked with the file dialogs.
        /// </summary>
        bool IsLocalServer { get; }

        bool IsMaintenanceRunning { get; }

        void BackupDatabase(string fileName);

        void RestoreDatabase(string fileName);

        void PurgeDatabase();

        void RunScheduledMaintenance();
    }
}
