/*
 * Lists schedule pages for one-time, daily, weekly and monthly runs.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public enum ScheduleMethodPage
    {
        Once = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
    }
}
