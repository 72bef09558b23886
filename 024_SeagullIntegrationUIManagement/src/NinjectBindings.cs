using Ninject.Modules;
using Seagull.IntegrationUI.Management.ViewModels;

namespace Seagull.IntegrationUI.Management
{
    /// <summary>
    /// The pages of a program share one integration dashboard.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<MainIntegrationDashboardViewModel>().ToSelf().InSingletonScope();
        }
    }
}
