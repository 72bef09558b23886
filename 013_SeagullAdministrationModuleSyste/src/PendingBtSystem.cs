// TEMPORARY: belongs in Seagull.BtSystem (its writer adds it); remove once it is there.
namespace Seagull.BtSystem
{
    public enum DataServiceMaintenanceTasksTaskFrequencyType
    {
        Daily,
        Weekly
    }

    public enum PeriodUnitType
    {
        Days,
        Weeks,
        Months
    }
}
