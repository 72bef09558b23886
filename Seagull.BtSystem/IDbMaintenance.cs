namespace Seagull.BtSystem
{
	/// <summary>
	/// The maintenance of the system database that the system data service does for its remote
	/// clients. Backup, purge and the scheduled maintenance hold the database's maintenance lock
	/// while they run; a restore releases it.
	/// </summary>
	public interface IDbMaintenance
	{
		/// <summary>
		/// Whether any computer holds the maintenance lock of the database.
		/// </summary>
		bool IsMaintenanceRunning();

		/// <summary>
		/// Backs the database up to a file of the database server.
		/// </summary>
		void Backup(string fileName);

		/// <summary>
		/// Replaces the database by the backup in a file of the database server.
		/// </summary>
		void Restore(string fileName);

		/// <summary>
		/// Deletes all print job history and logged messages.
		/// </summary>
		void Purge();

		/// <summary>
		/// Runs the task of the scheduled maintenance now, with the stored settings, and notes the
		/// run in the options.
		/// </summary>
		void RunScheduledMaintenance();
	}
}
