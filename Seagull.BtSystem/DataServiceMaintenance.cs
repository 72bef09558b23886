using System;
using System.Xml.Serialization;

namespace Seagull.BtSystem
{
	/// <summary>
	/// The scheduled maintenance of the system database, as the options document of the system
	/// data service holds it (element Maintenance): whether it runs, and its tasks.
	/// </summary>
	[Serializable]
	public class DataServiceMaintenance
	{
		[XmlArrayItem("Task")]
		public DataServiceMaintenanceTasksTask[] Tasks;

		public bool Enable;
	}

	/// <summary>
	/// One task of the scheduled maintenance; a new one has the service's default schedule. A run
	/// archives the database (when asked), deletes the records older than the age and rebuilds the
	/// indexes; the service notes when it last ran and what stopped it.
	/// </summary>
	[Serializable]
	public class DataServiceMaintenanceTasksTask
	{
		public DataServiceMaintenanceTasksTaskFrequencyType Frequency = DataServiceMaintenanceTasksTaskFrequencyType.Weekly;

		/// <summary>
		/// The day of a weekly run.
		/// </summary>
		public DayOfWeek DayOfWeek = DayOfWeek.Sunday;

		/// <summary>
		/// The time of day of a run (the date part is not used).
		/// </summary>
		public DateTime StartTime = DateTime.MinValue.AddHours(2);

		public int DeleteAfterAge = 6;

		public PeriodUnitType DeleteAfterAgeUnit = PeriodUnitType.Months;

		/// <summary>
		/// Whether the database is backed up to <see cref="ArchiveFile"/> before records are deleted.
		/// </summary>
		public bool Archive;

		/// <summary>
		/// The backup file, as the database server names it.
		/// </summary>
		public string ArchiveFile;

		/// <summary>
		/// Whether the date and time of the run are added to the archive file's name.
		/// </summary>
		public bool AppendDateTime = true;

		public DateTime? LastRunTime;

		/// <summary>
		/// Why the last run failed; empty when it succeeded.
		/// </summary>
		public string LastRunError;
	}

	/// <summary>
	/// How often a maintenance task runs.
	/// </summary>
	public enum DataServiceMaintenanceTasksTaskFrequencyType
	{
		Daily,
		Weekly
	}

	/// <summary>
	/// The unit of an age after which maintenance deletes records.
	/// </summary>
	public enum PeriodUnitType
	{
		Days,
		Weeks,
		Months
	}
}
