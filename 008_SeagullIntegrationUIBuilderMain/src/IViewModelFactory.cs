/*
 * Resolves view models at runtime, returning a Caliburn.Micro screen either for a name plus an
 * integration, or for a name plus an integration action and the view model of the integration that
 * owns it.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// This class is to resolve ViewModels at runtime.
    /// </summary>
    public interface IViewModelFactory
    {
        IScreen GetIntegrationViewModelInstance(string name, Integration integration);
        IScreen GetActionViewModelInstance(string name, IntegrationAction integrationAction, IntegrationViewModelBase integrationViewModel);
    }
}
