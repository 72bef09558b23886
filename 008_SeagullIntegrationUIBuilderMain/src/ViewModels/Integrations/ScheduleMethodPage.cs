/*
 * Four schedule pages, Once (0) through Monthly (3), in declaration order.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public enum ScheduleMethodPage { Once, Daily, Weekly, Monthly }
}
