namespace Seagull.IntegrationUI.Management.Utilities
{
    /// <summary>
    /// A day of the month, by its number (1 to 31), as the schedules store it.
    /// </summary>
    public enum MonthDays
    {
    }
}
