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
	/// One task of the scheduled maintenance; a new one has the service's default schedule.
	/// </summary>
	[Serializable]
	public class DataServiceMaintenanceTasksTask
	{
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
